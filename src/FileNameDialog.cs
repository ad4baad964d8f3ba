/*
 * Asks for a file name and offers the given names in a combo box. Each text edit gives the entry
 * the application's extension and stores it as the selected name. If that name matches none of the
 * given names, a checkbox must be ticked to confirm creating it before OK is enabled. Callers may
 * preset the selected name before showing the dialog, then read GetSelectedName and ShouldCreate
 * after DialogResult.OK.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

public sealed partial class FileNameDialog : Form
{

	string originalCheckBoxText;
	IEnumerable<string> paths;
	string selectedPath;
	bool shouldCreate;

	#region Constructors

	public FileNameDialog(IEnumerable<string> paths)
		: base()
	{
		// A null list throws here; otherwise FileNameDialog_Load would call ToArray on it.
		if (paths == null) { throw new ArgumentNullException(ParameterNames.Paths); }
		this.SetExistingNames(paths);

		this.InitializeComponent();

		// Keeps the placeholder template, because each text change overwrites the checkbox text.
		this.originalCheckBoxText = this.checkBoxCreate.Text;
	}

	#endregion

	internal IEnumerable<string> GetExistingNames()
	{
		return this.paths;
	}

	void SetExistingNames(IEnumerable<string> value)
	{
		this.paths = value;
	}

	void buttonOK_Click(object sender, EventArgs e)
	{
		// A hidden checkbox means the name is already listed, so nothing is to be created.
		this.SetShouldCreate(this.checkBoxCreate.Visible ? this.checkBoxCreate.Checked : false);

		this.DialogResult = DialogResult.OK;
		this.Close();
	}

	void buttonCancel_Click(object sender, EventArgs e)
	{
		this.DialogResult = DialogResult.Cancel;
		this.Close();
	}

	void checkBoxCreate_CheckedChanged(object sender, EventArgs e)
	{
		var path = this.GetSelectedName() ?? string.Empty;
		this.buttonOK.Enabled = path.Length > 0 && (!this.checkBoxCreate.Visible || this.checkBoxCreate.Checked);
	}

	void FileNameDialog_Load(object sender, EventArgs e)
	{
		this.comboBoxFilePath.Items.AddRange(this.GetExistingNames().ToArray());
		if (this.GetSelectedName() != null)
		{
			// Setting Text raises comboBoxFilePath_TextChanged, which recomputes the selected
			// name, the checkbox and OK.
			this.comboBoxFilePath.Text = this.GetSelectedName().Trim();
		}
	}

	internal string GetSelectedName()
	{
		return this.selectedPath;
	}

	internal void SetSelectedName(string value)
	{
		this.selectedPath = value;
	}

	internal bool ShouldCreate()
	{
		return this.shouldCreate;
	}

	void SetShouldCreate(bool value)
	{
		this.shouldCreate = value;
	}

	void comboBoxFilePath_TextChanged(object sender, EventArgs e)
	{
		var path = this.comboBoxFilePath.Text.Trim();

		if (path.Length > 0)
		{
			// Example: " data.txt " is trimmed to data.txt and then gets
			// Program.AppFileExtensionName in place of txt. The comparison below uses this
			// extended name.
			path = Path.ChangeExtension(path, Program.AppFileExtensionName);
			this.SetSelectedName(path);
		}
		else
		{
			this.SetSelectedName(null);
		}

		// The comparison ignores case and uses the trimmed given names.
		this.checkBoxCreate.Visible
			= path.Length > 0
			&& this.GetExistingNames().Where(p => string.Compare(p.Trim(), path, true) == 0).Count() == 0;

		// Each edit makes the user confirm creation again.
		this.checkBoxCreate.Checked = false;
		this.checkBoxCreate.Text = this.originalCheckBoxText.Replace("<VERSION-STRING>", path);

		this.buttonOK.Enabled = (path.Length > 0 && !this.checkBoxCreate.Visible);
	}

}
