/*
 * A Windows Forms editor for the Spring bean XML files in one directory. Loading builds a
 * FileIndex over the directory and fills the bean-name list. Selecting a name fills the lists of
 * beans that use it and beans it references, and each of those lists leads one level further. The
 * selected bean is loaded into a raw XML text tab and a structured props tab. Edits on the props
 * tab rebuild the XML through UpdateBeanText, and edits in the text tab are parsed back into the
 * props tab; the loading flag stops the two from triggering each other. Saving writes the text
 * back through the index, reloads everything and restores the remembered selection.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Reflection;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

public sealed class MainForm : System.Windows.Forms.Form
{
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.TextBox xmlDirectory;
	private System.Windows.Forms.Button directoryDialogButton;
	private System.Windows.Forms.Button reloadButton;
	private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
	private System.Windows.Forms.Label s1;
	private System.Windows.Forms.Label s2;
	private System.Windows.Forms.Label s3;
	private System.Windows.Forms.ListBox context_names;
	private System.Windows.Forms.ListBox bean_names;
	private System.Windows.Forms.ListBox bean_ids;
	private System.Windows.Forms.SplitContainer splitContainer1;
	private System.Windows.Forms.TextBox beanText;
	private System.Windows.Forms.Label fileName;
	private System.Windows.Forms.Label beanId;
	private System.Windows.Forms.Button reverseButton;
	private System.Windows.Forms.Button saveButton;
	private System.Windows.Forms.Button addButton;
	private System.Windows.Forms.Button removeButton;
	private System.Windows.Forms.TabControl tabControl1;
	private System.Windows.Forms.TabPage tabPage1;
	private System.Windows.Forms.TabPage tabPage2;
	private System.Windows.Forms.Label className;
	private System.Windows.Forms.ComboBox classNameComboBox;
	private System.Windows.Forms.TextBox beanIdTextBox;
	private System.Windows.Forms.Label beanIdLabel;
	private System.Windows.Forms.CheckBox isAbstractCheckBox;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.ListView propsListView;
	private System.Windows.Forms.ColumnHeader nameColumn;
	private System.Windows.Forms.ColumnHeader valueColumn;
	private System.Windows.Forms.Button addPropButton;
	private System.Windows.Forms.Button removePropButton;
	private System.Windows.Forms.GroupBox groupBox2;
	private System.Windows.Forms.TextBox valueText;
	private System.Windows.Forms.TextBox nameText;
	private System.Windows.Forms.Label nameLabel;
	private System.Windows.Forms.ComboBox valueComboBox;
	private System.Windows.Forms.TabControl propsTabControl;
	private System.Windows.Forms.TabPage stringPage;
	private System.Windows.Forms.TabPage beanPage;
	private System.Windows.Forms.TabPage listPage;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.Button listRemoveButton;
	private System.Windows.Forms.Button listAddButton;
	private System.Windows.Forms.ListBox list;
	private System.Windows.Forms.ComboBox listBeanComboBox;
	private System.Windows.Forms.ComboBox listStringComboBox;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.CheckBox lazyInitCheckBox;
	private System.Windows.Forms.ListBox ref_ids;
	private System.Windows.Forms.ListBox ref_names;
	private System.Windows.Forms.Label s4;
	private System.Windows.Forms.Label s0;
	private System.Windows.Forms.CheckBox rawNonSpringCheckBox;
	private System.Windows.Forms.PictureBox AboutBox;

	/// <summary>
	/// Replaced with a freshly built index by LoadContexts on every reload, save, add or remove.
	/// </summary>
	private FileIndex spring;
	private string directory;
	/// <summary>
	/// Remembered selection in the bean-name, user and reference lists, reapplied by
	/// RestoreSelection after the lists are rebuilt.
	/// </summary>
	private string selectedName;
	private string selectedRef;
	private string selectedUser;
	/// <summary>
	/// Set while RestoreSelection changes selections, so the SelectedIndexChanged handlers' calls
	/// to RememberSelection don't overwrite the remembered values halfway through.
	/// </summary>
	private bool restoringSelection;
	/// <summary>
	/// Name of the bean loaded into the editor, or null when none; most editing paths return early
	/// on null.
	/// </summary>
	private string currentName;
	private UpdateChecker updateChecker;
	/// <summary>
	/// Set only around LoadText, so assigning beanText from the index is not treated as a user
	/// edit.
	/// </summary>
	private bool ignore_next_value_changed;
	/// <summary>
	/// Re-entrancy guard shared by LoadProps, UpdateBeanText and the props and list selection
	/// handlers. Setting controls from code raises TextChanged and SelectedIndexChanged, which
	/// would otherwise rebuild the XML or reload props recursively.
	/// </summary>
	private bool loading;
	private DateTime? buildDate;

	/// <summary>
	/// Appends the three-part version and an expiry date 28 days after BuildDate to the title. It
	/// then restores the last directory from the current user's registry, falling back to the
	/// working directory when none is stored.
	/// </summary>
	public MainForm()
	{
		this.InitializeComponent();
		this.Text += " Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString(3);
		this.Text += " (expires " + (BuildDate() + TimeSpan.FromDays(28)).ToShortDateString();
		using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\SpringXmlDesigner"))
			this.xmlDirectory.Text = (string)key.GetValue("SourceDirectory", string.Empty);
		if (this.xmlDirectory.Text.Length == 0)
			this.xmlDirectory.Text = Environment.CurrentDirectory;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.components != null)
			this.components.Dispose();
		base.Dispose(disposing);
	}

	void InitializeComponent()
	{
		var resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
		this.label1 = new System.Windows.Forms.Label();
		this.xmlDirectory = new System.Windows.Forms.TextBox();
		this.reloadButton = new System.Windows.Forms.Button();
		this.directoryDialogButton = new System.Windows.Forms.Button();
		this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
		this.context_names = new System.Windows.Forms.ListBox();
		this.s1 = new System.Windows.Forms.Label();
		this.s2 = new System.Windows.Forms.Label();
		this.s3 = new System.Windows.Forms.Label();
		this.bean_ids = new System.Windows.Forms.ListBox();
		this.bean_names = new System.Windows.Forms.ListBox();
		this.ref_ids = new System.Windows.Forms.ListBox ();
		this.ref_names = new System.Windows.Forms.ListBox();
		this.s4 = new System.Windows.Forms.Label();
		this.s0 = new System.Windows.Forms.Label();
		this.splitContainer1 = new System.Windows.Forms.SplitContainer();
		this.tabControl1 = new System.Windows.Forms.TabControl();
		this.tabPage1 = new System.Windows.Forms.TabPage();
		this.beanText = new System.Windows.Forms.TextBox();
		this.tabPage2 = new System.Windows.Forms.TabPage();
		this.rawNonSpringCheckBox = new System.Windows.Forms.CheckBox();
		this.isAbstractCheckBox = new System.Windows.Forms.CheckBox();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.addPropButton = new System.Windows.Forms.Button();
		this.removePropButton = new System.Windows.Forms.Button();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.propsTabControl = new System.Windows.Forms.TabControl();
		this.stringPage = new System.Windows.Forms.TabPage();
		this.label3 = new System.Windows.Forms.Label();
		this.valueText = new System.Windows.Forms.TextBox();
		this.beanPage = new System.Windows.Forms.TabPage();
		this.label2 = new System.Windows.Forms.Label();
		this.valueComboBox = new System.Windows.Forms.ComboBox();
		this.listPage = new System.Windows.Forms.TabPage();
		this.listStringComboBox = new System.Windows.Forms.ComboBox();
		this.label4 = new System.Windows.Forms.Label();
		this.listBeanComboBox = new System.Windows.Forms.ComboBox();
		this.listRemoveButton = new System.Windows.Forms.Button();
		this.listAddButton = new System.Windows.Forms.Button();
		this.list = new System.Windows.Forms.ListBox();
		this.nameText = new System.Windows.Forms.TextBox();
		this.nameLabel = new System.Windows.Forms.Label();
		this.propsListView = new System.Windows.Forms.ListView();
		this.nameColumn = new System.Windows.Forms.ColumnHeader();
		this.valueColumn = new System.Windows.Forms.ColumnHeader();
		this.lazyInitCheckBox = new System.Windows.Forms.CheckBox();
		this.className = new System.Windows.Forms.Label();
		this.classNameComboBox = new System.Windows.Forms.ComboBox();
		this.beanIdTextBox = new System.Windows.Forms.TextBox();
		this.beanIdLabel = new System.Windows.Forms.Label();
		this.removeButton = new System.Windows.Forms.Button();
		this.addButton = new System.Windows.Forms.Button();
		this.reverseButton = new System.Windows.Forms.Button();
		this.saveButton = new System.Windows.Forms.Button();
		this.fileName = new System.Windows.Forms.Label();
		this.beanId = new System.Windows.Forms.Label();
		this.AboutBox = new System.Windows.Forms.PictureBox();

		this.tableLayoutPanel1.SuspendLayout();
		this.splitContainer1.Panel1.SuspendLayout();
		this.splitContainer1.Panel2.SuspendLayout();
		this.splitContainer1.SuspendLayout();
		this.tabControl1.SuspendLayout();
		this.tabPage1.SuspendLayout();
		this.tabPage2.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.groupBox2.SuspendLayout();
		this.propsTabControl.SuspendLayout();
		this.stringPage.SuspendLayout();
		this.beanPage.SuspendLayout();
		this.listPage.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.AboutBox)).BeginInit();
		this.SuspendLayout();
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(12, 15);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(56, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Directory:";
		// 
		// xmlDirectory
		// 
		this.xmlDirectory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.xmlDirectory.Location = new System.Drawing.Point(74, 12);
		this.xmlDirectory.Name = "xmlDirectory";
		this.xmlDirectory.ReadOnly = true;
		this.xmlDirectory.Size = new System.Drawing.Size(744, 20);
		this.xmlDirectory.TabIndex = 1;
		// 
		// reloadButton
		// 
		this.reloadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.reloadButton.Location = new System.Drawing.Point(862, 10);
		this.reloadButton.Name = "reloadButton";
		this.reloadButton.Size = new System.Drawing.Size(80, 23);
		this.reloadButton.TabIndex = 2;
		this.reloadButton.Text = "&Reload";
		this.reloadButton.UseVisualStyleBackColor = true;
		this.reloadButton.Click += new System.EventHandler(this.Load_Click);
		// 
		// directoryDialogButton
		// 
		this.directoryDialogButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.directoryDialogButton.Location = new System.Drawing.Point(824, 10);
		this.directoryDialogButton.Name = "directoryDialogButton";
		this.directoryDialogButton.Size = new System.Drawing.Size(32, 23);
		this.directoryDialogButton.TabIndex = 3;
		this.directoryDialogButton.Text = "...";
		this.directoryDialogButton.UseVisualStyleBackColor = true;
		this.directoryDialogButton.Click += new System.EventHandler(delegate(object sender, EventArgs e) {
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog ();
			if (folderBrowserDialog.ShowDialog () == DialogResult.OK)
				this.xmlDirectory.Text = folderBrowserDialog.SelectedPath;
		});
		// 
		// tableLayoutPanel1
		// 
		this.tableLayoutPanel1.ColumnCount = 5;
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 14F));
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 22F));
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 28F));
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 22F));
		this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle (System.Windows.Forms.SizeType.Percent, 14F));
		this.tableLayoutPanel1.Controls.Add(this.context_names, 0, 1);
		this.tableLayoutPanel1.Controls.Add(this.s1, 1, 0);
		this.tableLayoutPanel1.Controls.Add(this.s2, 2, 0);
		this.tableLayoutPanel1.Controls.Add(this.s3, 3, 0);
		this.tableLayoutPanel1.Controls.Add(this.bean_ids, 1, 1);
		this.tableLayoutPanel1.Controls.Add(this.bean_names, 2, 1);
		this.tableLayoutPanel1.Controls.Add(this.ref_ids, 3, 1);
		this.tableLayoutPanel1.Controls.Add(this.ref_names, 4, 1);
		this.tableLayoutPanel1.Controls.Add(this.s4, 4, 0);
		this.tableLayoutPanel1.Controls.Add(this.s0, 0, 0);
		this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
		this.tableLayoutPanel1.Name = "tableLayoutPanel1";
		this.tableLayoutPanel1.RowCount = 2;
		this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle (System.Windows.Forms.SizeType.Absolute, 14F));
		this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle (System.Windows.Forms.SizeType.Percent, 100F));
		this.tableLayoutPanel1.Size = new System.Drawing.Size(967, 312);
		this.tableLayoutPanel1.TabIndex = 4;
		// 
		// context_names
		// 
		this.context_names.Dock = System.Windows.Forms.DockStyle.Fill;
		this.context_names.FormattingEnabled = true;
		this.context_names.Location = new System.Drawing.Point(3, 17);
		this.context_names.Name = "context_names";
		this.context_names.Size = new System.Drawing.Size(129, 290);
		this.context_names.TabIndex = 6;
		this.context_names.DoubleClick += new System.EventHandler(this.ContextName_DoubleClick);
		// 
		// s1
		// 
		this.s1.AutoSize = true;
		this.s1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.s1.Location = new System.Drawing.Point(138, 0);
		this.s1.Name = "s1";
		this.s1.Size = new System.Drawing.Size(206, 14);
		this.s1.TabIndex = 0;
		this.s1.Text = "Spring Context Name(s)";
		this.s1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// s2
		// 
		this.s2.AutoSize = true;
		this.s2.Dock = System.Windows.Forms.DockStyle.Fill;
		this.s2.Location = new System.Drawing.Point(350, 0);
		this.s2.Name = "s2";
		this.s2.Size = new System.Drawing.Size(264, 14);
		this.s2.TabIndex = 1;
		this.s2.Text = "Spring Context File Name";
		this.s2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// s3
		// 
		this.s3.AutoSize = true;
		this.s3.Dock = System.Windows.Forms.DockStyle.Fill;
		this.s3.Location = new System.Drawing.Point(620, 0);
		this.s3.Name = "s3";
		this.s3.Size = new System.Drawing.Size(206, 14);
		this.s3.TabIndex = 2;
		this.s3.Text = "Spring Bean IDs";
		this.s3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// bean_ids
		// 
		this.bean_ids.Dock = System.Windows.Forms.DockStyle.Fill;
		this.bean_ids.FormattingEnabled = true;
		this.bean_ids.Location = new System.Drawing.Point(138, 17);
		this.bean_ids.Name = "bean_ids";
		this.bean_ids.Size = new System.Drawing.Size(206, 290);
		this.bean_ids.TabIndex = 3;
		this.bean_ids.SelectedIndexChanged += delegate(object sender, EventArgs e) {
			if (this.bean_ids.SelectedItem != null) {
				var bean_id = (string)this.bean_ids.SelectedItem;
				this.context_names.Items.Clear();
				foreach (var user in spring.GetUsers (bean_id))
					this.context_names.Items.Add (user);
				RememberSelection ();
			}
		};
		this.bean_ids.DoubleClick += new System.EventHandler(this.BeanIds_DoubleClick);
		// 
		// bean_names
		// 
		this.bean_names.Dock = System.Windows.Forms.DockStyle.Fill;
		this.bean_names.FormattingEnabled = true;
		this.bean_names.Location = new System.Drawing.Point(350, 17);
		this.bean_names.Name = "bean_names";
		this.bean_names.Size = new System.Drawing.Size(264, 290);
		this.bean_names.Sorted = true;
		this.bean_names.TabIndex = 4;
		this.bean_names.SelectedIndexChanged += delegate(object sender, EventArgs e) {
			if (this.bean_names.SelectedItem != null && !ConfirmSave ()) {
				var name = (string)this.bean_names.SelectedItem;
				this.bean_ids.Items.Clear();
				foreach (var user in spring.GetUsers (name))
					this.bean_ids.Items.Add (user);
				this.ref_ids.Items.Clear();
				foreach (var value in spring.GetReferences (name))
					this.ref_ids.Items.Add (value);
				LoadBean (name);
				RememberSelection ();
				RestoreSelection ();
			}
		};
		// 
		// ref_ids
		// 
		this.ref_ids.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ref_ids.FormattingEnabled = true;
		this.ref_ids.Location = new System.Drawing.Point (620, 17);
		this.ref_ids.Name = "ref_ids";
		this.ref_ids.Size = new System.Drawing.Size (206, 290);
		this.ref_ids.TabIndex = 5;
		this.ref_ids.SelectedIndexChanged += delegate(object sender, EventArgs e) {
			if (this.ref_ids.SelectedItem != null)
			{
				var value = (string)this.ref_ids.SelectedItem;
				this.ref_names.Items.Clear();
				foreach (var refName in spring.GetReferences (value))
					this.ref_names.Items.Add (refName);
				RememberSelection ();
			}
		};
		this.ref_ids.DoubleClick += new System.EventHandler(this.RefIds_DoubleClick);
		// 
		// ref_names
		// 
		this.ref_names.Dock = System.Windows.Forms.DockStyle.Fill;
		this.ref_names.FormattingEnabled = true;
		this.ref_names.Location = new System.Drawing.Point(832, 17);
		this.ref_names.Name = "ref_names";
		this.ref_names.Size = new System.Drawing.Size(132, 290);
		this.ref_names.TabIndex = 7;
		this.ref_names.DoubleClick += delegate(object sender, EventArgs e) {
			if (this.ref_names.SelectedItem != null)
				this.bean_names.SelectedItem = this.ref_names.SelectedItem;
		};
		// 
		// s4
		// 
		this.s4.AutoSize = true;
		this.s4.Dock = System.Windows.Forms.DockStyle.Fill;
		this.s4.Location = new System.Drawing.Point(832, 0);
		this.s4.Name = "s4";
		this.s4.Size = new System.Drawing.Size(132, 14);
		this.s4.TabIndex = 8;
		this.s4.Text = "...";
		this.s4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// s0
		// 
		this.s0.AutoSize = true;
		this.s0.Dock = System.Windows.Forms.DockStyle.Fill;
		this.s0.Location = new System.Drawing.Point(3, 0);
		this.s0.Name = "s0";
		this.s0.Size = new System.Drawing.Size(129, 14);
		this.s0.TabIndex = 9;
		this.s0.Text = "...";
		this.s0.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		// 
		// splitContainer1
		// 
		this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.splitContainer1.Location = new System.Drawing.Point(15, 39);
		this.splitContainer1.Name = "splitContainer1";
		this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
		// 
		// splitContainer1.Panel1
		// 
		this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
		// 
		// splitContainer1.Panel2
		// 
		this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
		this.splitContainer1.Panel2.Controls.Add(this.removeButton);
		this.splitContainer1.Panel2.Controls.Add(this.addButton);
		this.splitContainer1.Panel2.Controls.Add(this.reverseButton);
		this.splitContainer1.Panel2.Controls.Add(this.saveButton);
		this.splitContainer1.Panel2.Controls.Add(this.fileName);
		this.splitContainer1.Panel2.Controls.Add(this.beanId);
		this.splitContainer1.Size = new System.Drawing.Size(967, 656);
		this.splitContainer1.SplitterDistance = 312;
		this.splitContainer1.TabIndex = 5;
		// 
		// tabControl1
		// 
		this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.tabControl1.Controls.Add(this.tabPage1);
		this.tabControl1.Controls.Add(this.tabPage2);
		this.tabControl1.Location = new System.Drawing.Point(0, 22);
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.Size = new System.Drawing.Size(967, 284);
		this.tabControl1.TabIndex = 7;
		// 
		// tabPage1
		// 
		this.tabPage1.Controls.Add(this.beanText);
		this.tabPage1.Location = new System.Drawing.Point(4, 22);
		this.tabPage1.Name = "tabPage1";
		this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage1.Size = new System.Drawing.Size(959, 258);
		this.tabPage1.TabIndex = 0;
		this.tabPage1.Text = "text";
		this.tabPage1.UseVisualStyleBackColor = true;
		// 
		// beanText
		// 
		this.beanText.Dock = System.Windows.Forms.DockStyle.Fill;
		this.beanText.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.beanText.Location = new System.Drawing.Point(3, 3);
		this.beanText.Multiline = true;
		this.beanText.Name = "beanText";
		this.beanText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
		this.beanText.Size = new System.Drawing.Size(953, 252);
		this.beanText.TabIndex = 2;
		this.beanText.TextChanged += this.BeanText_TextChanged;
		// 
		// tabPage2
		// 
		this.tabPage2.Controls.Add(this.rawNonSpringCheckBox);
		this.tabPage2.Controls.Add(this.isAbstractCheckBox);
		this.tabPage2.Controls.Add(this.groupBox1);
		this.tabPage2.Controls.Add(this.lazyInitCheckBox);
		this.tabPage2.Controls.Add(this.className);
		this.tabPage2.Controls.Add(this.classNameComboBox);
		this.tabPage2.Controls.Add(this.beanIdTextBox);
		this.tabPage2.Controls.Add(this.beanIdLabel);
		this.tabPage2.Location = new System.Drawing.Point(4, 22);
		this.tabPage2.Name = "tabPage2";
		this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
		this.tabPage2.Size = new System.Drawing.Size(959, 258);
		this.tabPage2.TabIndex = 1;
		this.tabPage2.Text = "props";
		this.tabPage2.UseVisualStyleBackColor = true;
		// 
		// rawNonSpringCheckBox
		// 
		this.rawNonSpringCheckBox.AutoSize = true;
		this.rawNonSpringCheckBox.Checked = true;
		this.rawNonSpringCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
		this.rawNonSpringCheckBox.Enabled = false;
		this.rawNonSpringCheckBox.Location = new System.Drawing.Point(232, 8);
		this.rawNonSpringCheckBox.Name = "rawNonSpringCheckBox";
		this.rawNonSpringCheckBox.Size = new System.Drawing.Size(112, 17);
		this.rawNonSpringCheckBox.TabIndex = 7;
		this.rawNonSpringCheckBox.Text = "Raw Non-Spring";
		this.rawNonSpringCheckBox.UseVisualStyleBackColor = true;
		// 
		// isAbstractCheckBox
		// 
		this.isAbstractCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.isAbstractCheckBox.AutoSize = true;
		this.isAbstractCheckBox.Location = new System.Drawing.Point(805, 8);
		this.isAbstractCheckBox.Name = "isAbstractCheckBox";
		this.isAbstractCheckBox.Size = new System.Drawing.Size(68, 17);
		this.isAbstractCheckBox.TabIndex = 6;
		this.isAbstractCheckBox.Text = "abstract";
		this.isAbstractCheckBox.UseVisualStyleBackColor = true;
		this.isAbstractCheckBox.CheckedChanged += this.IsAbstractCheckBox_CheckedChanged;
		// 
		// groupBox1
		// 
		this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.groupBox1.Controls.Add(this.addPropButton);
		this.groupBox1.Controls.Add(this.removePropButton);
		this.groupBox1.Controls.Add(this.groupBox2);
		this.groupBox1.Controls.Add(this.propsListView);
		this.groupBox1.Location = new System.Drawing.Point(9, 59);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(944, 193);
		this.groupBox1.TabIndex = 5;
		this.groupBox1.TabStop = false;
		this.groupBox1.Text = "props";
		// 
		// addPropButton
		// 
		this.addPropButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.addPropButton.Enabled = false;
		this.addPropButton.Location = new System.Drawing.Point(271, 135);
		this.addPropButton.Name = "addPropButton";
		this.addPropButton.Size = new System.Drawing.Size(47, 23);
		this.addPropButton.TabIndex = 7;
		this.addPropButton.Text = "+";
		this.addPropButton.UseVisualStyleBackColor = true;
		this.addPropButton.Click += this.AddPropertyClicked;
		// 
		// removePropButton
		// 
		this.removePropButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.removePropButton.Enabled = false;
		this.removePropButton.Location = new System.Drawing.Point(271, 164);
		this.removePropButton.Name = "removePropButton";
		this.removePropButton.Size = new System.Drawing.Size(47, 23);
		this.removePropButton.TabIndex = 6;
		this.removePropButton.Text = "-";
		this.removePropButton.UseVisualStyleBackColor = true;
		this.removePropButton.Click += delegate(object sender, EventArgs e) {
			if (this.propsListView.SelectedIndices.Count > 0) {
				var item = this.propsListView.SelectedItems[0];
				this.propsListView.Items.Remove (item);
				UpdateBeanText ();
			}
		};
		// 
		// groupBox2
		// 
		this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.groupBox2.Controls.Add(this.propsTabControl);
		this.groupBox2.Controls.Add(this.nameText);
		this.groupBox2.Controls.Add(this.nameLabel);
		this.groupBox2.Enabled = false;
		this.groupBox2.Location = new System.Drawing.Point(324, 11);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Size = new System.Drawing.Size(614, 176);
		this.groupBox2.TabIndex = 5;
		this.groupBox2.TabStop = false;
		this.groupBox2.Text = "Editing Property";
		// 
		// propsTabControl
		// 
		this.propsTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.propsTabControl.Appearance = System.Windows.Forms.TabAppearance.Buttons;
		this.propsTabControl.Controls.Add(this.stringPage);
		this.propsTabControl.Controls.Add(this.beanPage);
		this.propsTabControl.Controls.Add(this.listPage);
		this.propsTabControl.Location = new System.Drawing.Point(12, 45);
		this.propsTabControl.Name = "propsTabControl";
		this.propsTabControl.SelectedIndex = 0;
		this.propsTabControl.Size = new System.Drawing.Size(596, 125);
		this.propsTabControl.TabIndex = 8;
		this.propsTabControl.SelectedIndexChanged += new EventHandler(delegate(object sender, EventArgs e) {
			UpdateBeanText ();
		});
		// 
		// stringPage
		// 
		this.stringPage.Controls.Add(this.label3);
		this.stringPage.Controls.Add(this.valueText);
		this.stringPage.Location = new System.Drawing.Point(4, 25);
		this.stringPage.Name = "stringPage";
		this.stringPage.Padding = new System.Windows.Forms.Padding(3);
		this.stringPage.Size = new System.Drawing.Size(588, 96);
		this.stringPage.TabIndex = 0;
		this.stringPage.Text = "string";
		this.stringPage.UseVisualStyleBackColor = true;
		// 
		// label3
		// 
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(2, 6);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(34, 13);
		this.label3.TabIndex = 5;
		this.label3.Text = "string";
		// 
		// valueText
		// 
		this.valueText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.valueText.Location = new System.Drawing.Point(42, 3);
		this.valueText.Name = "valueText";
		this.valueText.Size = new System.Drawing.Size(546, 20);
		this.valueText.TabIndex = 4;
		this.valueText.TextChanged += this.ValueText_TextChanged;
		// 
		// beanPage
		// 
		this.beanPage.Controls.Add(this.label2);
		this.beanPage.Controls.Add(this.valueComboBox);
		this.beanPage.Location = new System.Drawing.Point(4, 25);
		this.beanPage.Name = "beanPage";
		this.beanPage.Padding = new System.Windows.Forms.Padding(3);
		this.beanPage.Size = new System.Drawing.Size(588, 96);
		this.beanPage.TabIndex = 1;
		this.beanPage.Text = "bean";
		this.beanPage.UseVisualStyleBackColor = true;
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(1, 6);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(57, 13);
		this.label2.TabIndex = 8;
		this.label2.Text = "bean";
		// 
		// valueComboBox
		// 
		this.valueComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.valueComboBox.FormattingEnabled = true;
		this.valueComboBox.Location = new System.Drawing.Point(64, 3);
		this.valueComboBox.Name = "valueComboBox";
		this.valueComboBox.Size = new System.Drawing.Size(524, 21);
		this.valueComboBox.TabIndex = 7;
		this.valueComboBox.TextChanged += delegate(object sender, EventArgs e) {
			UpdateBeanText ();
		};
		// 
		// listPage
		// 
		this.listPage.Controls.Add(this.listStringComboBox);
		this.listPage.Controls.Add(this.label4);
		this.listPage.Controls.Add(this.listBeanComboBox);
		this.listPage.Controls.Add(this.listRemoveButton);
		this.listPage.Controls.Add(this.listAddButton);
		this.listPage.Controls.Add(this.list);
		this.listPage.Location = new System.Drawing.Point(4, 25);
		this.listPage.Name = "listPage";
		this.listPage.Size = new System.Drawing.Size(588, 96);
		this.listPage.TabIndex = 2;
		this.listPage.Text = "list";
		this.listPage.UseVisualStyleBackColor = true;
		// 
		// listStringComboBox
		// 
		this.listStringComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.listStringComboBox.FormattingEnabled = true;
		this.listStringComboBox.Location = new System.Drawing.Point(250, 32);
		this.listStringComboBox.Name = "listStringComboBox";
		this.listStringComboBox.Size = new System.Drawing.Size(338, 21);
		this.listStringComboBox.TabIndex = 5;
		this.listStringComboBox.TextChanged += this.ListStringComboBox_TextChanged;
		// 
		// label4
		// 
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(197, 6);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(31, 13);
		this.label4.TabIndex = 4;
		this.label4.Text = "Type";
		// 
		// listBeanComboBox
		// 
		this.listBeanComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.listBeanComboBox.FormattingEnabled = true;
		this.listBeanComboBox.Location = new System.Drawing.Point(234, 3);
		this.listBeanComboBox.Name = "listBeanComboBox";
		this.listBeanComboBox.Size = new System.Drawing.Size(354, 21);
		this.listBeanComboBox.TabIndex = 3;
		this.listBeanComboBox.TextChanged += delegate(object sender, EventArgs e) {
			UpdateBeanText ();
			UpdateListButtons ();
			this.listStringComboBox.Items.Clear();
			this.listStringComboBox.Items.AddRange (spring.FindIdsOfClass (listBeanComboBox.Text.Trim ()).ToArray());
		};
		// 
		// listRemoveButton
		// 
		this.listRemoveButton.Location = new System.Drawing.Point(197, 59);
		this.listRemoveButton.Name = "listRemoveButton";
		this.listRemoveButton.Size = new System.Drawing.Size(47, 23);
		this.listRemoveButton.TabIndex = 2;
		this.listRemoveButton.Text = "−";
		this.listRemoveButton.UseVisualStyleBackColor = true;
		this.listRemoveButton.Click += delegate(object sender, EventArgs e) {
			if (this.list.SelectedItem != null) {
				this.list.Items.RemoveAt (this.list.SelectedIndex);
			}
			UpdateBeanText ();
		};
		// 
		// listAddButton
		// 
		this.listAddButton.Location = new System.Drawing.Point(197, 30);
		this.listAddButton.Name = "listAddButton";
		this.listAddButton.Size = new System.Drawing.Size(47, 23);
		this.listAddButton.TabIndex = 1;
		this.listAddButton.Text = "+";
		this.listAddButton.UseVisualStyleBackColor = true;
		this.listAddButton.Click += this.ListPageAddButtonClicked;
		// 
		// list
		// 
		this.list.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)));
		this.list.FormattingEnabled = true;
		this.list.Location = new System.Drawing.Point(0, 0);
		this.list.Name = "list";
		this.list.Size = new System.Drawing.Size(191, 95);
		this.list.TabIndex = 0;
		this.list.SelectedIndexChanged += delegate(object sender, EventArgs e) {
			if (this.loading)
				return;
			this.loading = true;
			UpdateListButtons ();
			if (this.listRemoveButton.Enabled)
				this.listStringComboBox.Text = (string)this.list.SelectedItem;
			this.loading = false;
		};
		// 
		// nameText
		// 
		this.nameText.Location = new System.Drawing.Point(84, 19);
		this.nameText.Name = "nameText";
		this.nameText.Size = new System.Drawing.Size(168, 20);
		this.nameText.TabIndex = 6;
		this.nameText.TextChanged += this.NameText_TextChanged;
		// 
		// nameLabel
		// 
		this.nameLabel.AutoSize = true;
		this.nameLabel.Location = new System.Drawing.Point(9, 22);
		this.nameLabel.Name = "nameLabel";
		this.nameLabel.Size = new System.Drawing.Size(35, 13);
		this.nameLabel.TabIndex = 5;
		this.nameLabel.Text = "Name";
		// 
		// propsListView
		// 
		this.propsListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)));
		this.propsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.nameColumn,
			this.valueColumn
		});
		this.propsListView.FullRowSelect = true;
		this.propsListView.GridLines = true;
		this.propsListView.HideSelection = false;
		this.propsListView.Location = new System.Drawing.Point(6, 19);
		this.propsListView.MultiSelect = false;
		this.propsListView.Name = "propsListView";
		this.propsListView.Size = new System.Drawing.Size(259, 168);
		this.propsListView.TabIndex = 0;
		this.propsListView.UseCompatibleStateImageBehavior = false;
		this.propsListView.View = System.Windows.Forms.View.Details;
		this.propsListView.SelectedIndexChanged += new EventHandler(delegate(object sender, EventArgs e) {
			if (this.loading)
				return;
			this.loading = true;
			var enable = this.propsListView.SelectedItems.Count > 0;
			this.groupBox2.Enabled = enable;
			removePropButton.Enabled = enable;

			if (enable)
			{
				var prop = (ObjectNode)propsListView.SelectedItems [0].Tag;
				this.nameText.Text = prop.GetAttribute ("name");
				if (prop.HasRef ()) {
					this.propsTabControl.SelectedTab = this.beanPage;
					var value = prop.GetAttribute("ref") ?? string.Empty;
					this.valueText.Text = this.valueComboBox.Text = value;
				} else if (prop.HasRefs ()) {
					this.propsTabControl.SelectedTab = this.listPage;
					this.listBeanComboBox.Text = prop.GetListValueType ();
					list.Items.Clear();
					list.Items.AddRange (prop.CollectReferences().ToArray());
				} else {
					this.propsTabControl.SelectedTab = this.stringPage;
					var value = prop.GetAttribute("value") ?? string.Empty;
					this.valueComboBox.Text = this.valueText.Text = value;
				}
				UpdateListButtons ();
			}
			this.loading = false;
		});
		// 
		// nameColumn
		// 
		this.nameColumn.Text = "name";
		this.nameColumn.Width = 103;
		// 
		// valueColumn
		// 
		this.valueColumn.Text = "Value or Bean";
		this.valueColumn.Width = 147;
		// 
		// lazyInitCheckBox
		// 
		this.lazyInitCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.lazyInitCheckBox.AutoSize = true;
		this.lazyInitCheckBox.Location = new System.Drawing.Point(893, 8);
		this.lazyInitCheckBox.Name = "lazyInitCheckBox";
		this.lazyInitCheckBox.Size = new System.Drawing.Size(60, 17);
		this.lazyInitCheckBox.TabIndex = 4;
		this.lazyInitCheckBox.Text = "lazy-init";
		this.lazyInitCheckBox.UseVisualStyleBackColor = true;
		this.lazyInitCheckBox.CheckedChanged += this.LazyInitCheckBox_CheckedChanged;
		// 
		// className
		// 
		this.className.AutoSize = true;
		this.className.Location = new System.Drawing.Point(6, 35);
		this.className.Name = "className";
		this.className.Size = new System.Drawing.Size(31, 13);
		this.className.TabIndex = 3;
		this.className.Text = "Class";
		// 
		// classNameComboBox
		// 
		this.classNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
		this.classNameComboBox.FormattingEnabled = true;
		this.classNameComboBox.Location = new System.Drawing.Point(47, 32);
		this.classNameComboBox.Name = "classNameComboBox";
		this.classNameComboBox.Size = new System.Drawing.Size(906, 21);
		this.classNameComboBox.TabIndex = 2;
		this.classNameComboBox.TextChanged += this.ClassName_TextChanged;
		// 
		// beanIdTextBox
		// 
		this.beanIdTextBox.Location = new System.Drawing.Point(47, 6);
		this.beanIdTextBox.Name = "beanIdTextBox";
		this.beanIdTextBox.Size = new System.Drawing.Size(179, 20);
		this.beanIdTextBox.TabIndex = 1;
		this.beanIdTextBox.TextChanged += delegate(object sender, EventArgs e) {
			UpdateBeanText ();
		};
		// 
		// beanIdLabel
		// 
		this.beanIdLabel.AutoSize = true;
		this.beanIdLabel.Location = new System.Drawing.Point(6, 9);
		this.beanIdLabel.Name = "id";
		this.beanIdLabel.Size = new System.Drawing.Size(18, 13);
		this.beanIdLabel.TabIndex = 0;
		this.beanIdLabel.Text = "ID";
		// 
		// removeButton
		// 
		this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.removeButton.Enabled = false;
		this.removeButton.Location = new System.Drawing.Point(102, 312);
		this.removeButton.Name = "removeButton";
		this.removeButton.Size = new System.Drawing.Size(96, 23);
		this.removeButton.TabIndex = 6;
		this.removeButton.Text = "&Remove...";
		this.removeButton.UseVisualStyleBackColor = true;
		this.removeButton.Click += delegate(object sender, EventArgs e) {
			var msg = "Do you really want to remove '" + currentName + "'?";
			if (MessageBox.Show (msg, "Spring XML Designer", MessageBoxButtons.YesNo) == DialogResult.Yes) {
				spring.RemoveObject (currentName);
				LoadContexts ();
				LoadBean (null);
			}
		};
		// 
		// addButton
		// 
		this.addButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.addButton.Location = new System.Drawing.Point(0, 312);
		this.addButton.Name = "addButton";
		this.addButton.Size = new System.Drawing.Size(96, 23);
		this.addButton.TabIndex = 5;
		this.addButton.Text = "&Add...";
		this.addButton.UseVisualStyleBackColor = true;
		this.addButton.Click += AddContext;
		// 
		// reverseButton
		// 
		this.reverseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.reverseButton.Enabled = false;
		this.reverseButton.Location = new System.Drawing.Point(769, 312);
		this.reverseButton.Name = "reverseButton";
		this.reverseButton.Size = new System.Drawing.Size(96, 23);
		this.reverseButton.TabIndex = 4;
		this.reverseButton.Text = "&Reverse";
		this.reverseButton.UseVisualStyleBackColor = true;
		this.reverseButton.Click += ReverseContext;
		// 
		// saveButton
		// 
		this.saveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.saveButton.Enabled = false;
		this.saveButton.Location = new System.Drawing.Point(871, 312);
		this.saveButton.Name = "saveButton";
		this.saveButton.Size = new System.Drawing.Size(96, 23);
		this.saveButton.TabIndex = 3;
		this.saveButton.Text = "Sa&ve";
		this.saveButton.UseVisualStyleBackColor = true;
		this.saveButton.Click += delegate(object sender, EventArgs e) {
			SaveContext ();
		};
		// 
		// fileName
		// 
		this.fileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.fileName.Location = new System.Drawing.Point(537, 1);
		this.fileName.Name = "fileName";
		this.fileName.Size = new System.Drawing.Size(430, 18);
		this.fileName.TabIndex = 1;
		this.fileName.Text = "File Name...";
		this.fileName.TextAlign = System.Drawing.ContentAlignment.TopRight;
		// 
		// beanId
		// 
		this.beanId.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		this.beanId.Location = new System.Drawing.Point(0, 0);
		this.beanId.Name = "beanId";
		this.beanId.Size = new System.Drawing.Size(331, 19);
		this.beanId.TabIndex = 0;
		this.beanId.Text = "Bean ID...";
		// 
		// AboutBox
		// 
		this.AboutBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.AboutBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.AboutBox.Image = ResourceAccessor.GetAboutBoxBitmap();
		this.AboutBox.Location = new System.Drawing.Point(948, 5);
		this.AboutBox.Name = "AboutBox";
		this.AboutBox.Size = new System.Drawing.Size(42, 42);
		this.AboutBox.TabIndex = 6;
		this.AboutBox.TabStop = false;
		this.AboutBox.Click += OnAboutClicked;
		// 
		// MainForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(994, 702);
		this.Controls.Add(this.AboutBox);
		this.Controls.Add(this.splitContainer1);
		this.Controls.Add(this.directoryDialogButton);
		this.Controls.Add(this.reloadButton);
		this.Controls.Add(this.xmlDirectory);
		this.Controls.Add(this.label1);
		this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
		this.Name = "SpringDesigner";
		this.Text = "Spring XML Designer";
		this.Load += new System.EventHandler(delegate(object sender, EventArgs e) {
				Load_Click (null, null);
				StartUpdateCheck ();
			}
		);
		this.tableLayoutPanel1.ResumeLayout(false);
		this.tableLayoutPanel1.PerformLayout();
		this.splitContainer1.Panel1.ResumeLayout(false);
		this.splitContainer1.Panel2.ResumeLayout(false);
		this.splitContainer1.ResumeLayout(false);
		this.tabControl1.ResumeLayout(false);
		this.tabPage1.ResumeLayout(false);
		this.tabPage1.PerformLayout();
		this.tabPage2.ResumeLayout(false);
		this.tabPage2.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.propsTabControl.ResumeLayout(false);
		this.stringPage.ResumeLayout(false);
		this.stringPage.PerformLayout();
		this.beanPage.ResumeLayout(false);
		this.beanPage.PerformLayout();
		this.listPage.ResumeLayout(false);
		this.listPage.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.AboutBox)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	#region Methods

	/// <summary>
	/// Stores the directory in the registry before loading, so the next start reopens it; the
	/// form's Load event also calls this with null arguments.
	/// </summary>
	void Load_Click(object sender, EventArgs e)
	{
		this.directory = this.xmlDirectory.Text;
		using (var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\SpringXmlDesigner"))
			key.SetValue("SourceDirectory", this.directory);
		LoadContexts();
	}

	void LoadContexts ()
	{
		spring = new FileIndex (new DirectoryFileIndex (this.directory));

		this.bean_names.Items.Clear ();
		this.bean_ids.Items.Clear ();
		this.ref_ids.Items.Clear ();
		this.ref_names.Items.Clear ();
		this.context_names.Items.Clear ();
		foreach (var name in spring.GetNames ())
			this.bean_names.Items.Add (name);

		// The distinct class names are sorted once and shared by both class combo boxes.
		var classNames = spring.GetDistinctClassNames ().OrderBy (n => n).ToArray ();

		this.classNameComboBox.Items.Clear ();
		this.classNameComboBox.Items.AddRange (classNames);
		this.listBeanComboBox.Items.Clear ();
		this.listBeanComboBox.Items.AddRange (classNames);
		this.valueComboBox.Items.Clear ();
		// The bean combo box offers bean names, since a bean property holds a ref to another
		// bean's id.
		this.valueComboBox.Items.AddRange (spring.GetNames ().ToArray ());

		// Reselecting the remembered bean fires the bean_names handler, which refills the related
		// lists and reloads the editor.
		RestoreSelection ();
	}

	/// <summary>
	/// The bean name is selected first because its handler refills bean_ids and ref_ids; only then
	/// can the remembered user and reference be looked up in them. When a remembered item is
	/// missing, the matching fourth-level list is cleared instead.
	/// </summary>
	void RestoreSelection ()
	{
		this.restoringSelection = true;
		if (this.selectedName != null && this.bean_names.Items.Contains (this.selectedName))
		{
			this.bean_names.SelectedItem = this.selectedName;
			if (this.selectedRef != null && this.ref_ids.Items.Contains (this.selectedRef))
				this.ref_ids.SelectedItem = this.selectedRef;
			else
				this.ref_names.Items.Clear ();
			if (this.selectedUser != null && this.bean_ids.Items.Contains (this.selectedUser))
				this.bean_ids.SelectedItem = this.selectedUser;
			else
				this.context_names.Items.Clear ();
		} else if (this.currentName != null && !this.bean_names.Items.Contains (this.currentName)) {
			// The edited bean is no longer indexed under its name, so the editor lets it go.
			LoadBean (null);
		}
		this.restoringSelection = false;
	}

	/// <summary>
	/// Does nothing while restoring or when no bean name is selected.
	/// </summary>
	void RememberSelection ()
	{
		if (this.restoringSelection || this.bean_names.SelectedItem == null)
			return;
		this.selectedUser = this.selectedRef = null;
		this.selectedName = (string)this.bean_names.SelectedItem;
		this.selectedUser = (string)this.bean_ids.SelectedItem;
		this.selectedRef = (string)this.ref_ids.SelectedItem;
	}

	/// <summary>
	/// Asks only while Save is enabled, that is, while changes are pending. Returns true only if
	/// the user chose Yes and the save ran. The bean_names handler then skips its own load, because
	/// SaveContext has already reloaded and restored the selection.
	/// </summary>
	bool ConfirmSave ()
	{
		bool confirmed = this.saveButton.Enabled
			&& MessageBox.Show (this, "Save changes to '" + this.currentName + "'?", "Spring XML Designer", MessageBoxButtons.YesNo) == DialogResult.Yes;
		if (confirmed)
			SaveContext ();
		return confirmed;
	}

	/// <summary>
	/// Each double-click handler here jumps to the clicked bean in bean_names, whose
	/// SelectedIndexChanged handler performs the full load.
	/// </summary>
	void ContextName_DoubleClick(object sender, EventArgs e)
	{
		if (this.context_names.SelectedItem != null)
			this.bean_names.SelectedItem = this.context_names.SelectedItem;
	}

	void BeanIds_DoubleClick(object sender, EventArgs e)
	{
		if (this.bean_ids.SelectedItem != null)
			this.bean_names.SelectedItem = this.bean_ids.SelectedItem;
	}

	void RefIds_DoubleClick(object sender, EventArgs e)
	{
		if (this.ref_ids.SelectedItem != null)
			this.bean_names.SelectedItem = this.ref_ids.SelectedItem;
	}

	/// <summary>
	/// A null name clears the editor. Save is disabled first, so a newly loaded bean starts with no
	/// pending change.
	/// </summary>
	void LoadBean (string name)
	{
		if (name == null) {
			this.currentName = null;
			this.beanId.Text = this.fileName.Text = string.Empty;
		} else {
			this.currentName = this.beanId.Text = name;
			this.fileName.Text = spring.GetFileName (name);
		}

		EnableSave (false);
		LoadProps (name);
		LoadText (name);
	}

	void LoadProps (string name)
	{
		ObjectNode node = name == null ? null : spring.GetNode (name);
		LoadProps (node);
	}

	/// <summary>
	/// Returns at once while loading is set. Because of this, the reparse triggered by
	/// UpdateBeanText's own beanText assignment does not overwrite the controls being edited. The
	/// Raw Non-Spring box is reset to disabled and checked on every load.
	/// </summary>
	void LoadProps (ObjectNode be)
	{
		if (this.loading)
			return;
		this.loading = true;
		bool enable = be != null;
		beanIdTextBox.Enabled = classNameComboBox.Enabled = lazyInitCheckBox.Enabled = isAbstractCheckBox.Enabled = propsListView.Enabled = enable;
		this.propsListView.Items.Clear ();
		this.groupBox2.Enabled = false;
		this.rawNonSpringCheckBox.Enabled = false;
		this.rawNonSpringCheckBox.Checked = true;
		if (!enable) {
			beanIdTextBox.Text = string.Empty;
			lazyInitCheckBox.Checked = isAbstractCheckBox.Checked = false;
			classNameComboBox.Text = string.Empty;
		} else {
			beanIdTextBox.Text = be.GetName ();
			foreach (var prop in be.GetProperties ())
				this.propsListView.Items.Add (Make_ListViewItem (prop));
			lazyInitCheckBox.Checked = XmlExtensions.ToBool (be.GetAttribute ("lazy-init"));
			isAbstractCheckBox.Checked = XmlExtensions.ToBool (be.GetAttribute ("abstract"));
			classNameComboBox.Text = be.GetTypeName ();
		}
		this.loading = false;
	}

	/// <summary>
	/// Builds a two-column row: the name, then "&lt;list&gt;" for list properties, otherwise the
	/// value, otherwise the ref, otherwise empty. Rows with a ref or refs are shown in yellow. The
	/// node is kept in Tag so GetModifiedValues can rebuild the bean from the rows.
	/// </summary>
	static ListViewItem Make_ListViewItem(ObjectNode e)
	{
		var item = new ListViewItem(new string[] {
			e.GetAttribute("name") ?? string.Empty,
			e.HasList() ? "<list>" : (e.GetAttribute("value") ?? e.GetAttribute("ref") ?? string.Empty)
		});

		if (e.HasRef () || e.HasRefs ())
			item.BackColor = System.Drawing.Color.Yellow;
		item.Tag = e;
		return item;
	}

	void LoadText (string name)
	{
		this.ignore_next_value_changed = true;
		this.beanText.Text = name == null ? string.Empty : spring.GetNode (name).GetXml ();
		this.ignore_next_value_changed = false;
	}

	/// <summary>
	/// Save and Reverse follow the pending-change state, while Add and Remove are offered only when
	/// nothing is pending; Remove also needs a loaded bean. For example, after an edit, true turns
	/// Save and Reverse on and Add and Remove off.
	/// </summary>
	void EnableSave (bool enabled)
	{
		reverseButton.Enabled = saveButton.Enabled = enabled;
		removeButton.Enabled = currentName != null && !enabled;
		addButton.Enabled = !enabled;
		addPropButton.Enabled = currentName != null;
	}

	/// <summary>
	/// OnUpdateChecked moves itself onto the UI thread when it is called from another thread.
	/// </summary>
	void StartUpdateCheck ()
	{
		updateChecker = new UpdateChecker ("MELVARIX");
		updateChecker.AddChangedHandler (OnUpdateChecked);
		updateChecker.CheckForUpdatesAsync ();
	}

	void OnUpdateChecked (UpdateChecker checker)
	{
		if (this.InvokeRequired) {
			this.Invoke (new Action<UpdateChecker> (OnUpdateChecked), new object[] { checker });
			return;
		}
		// Only Newer or Outdated status acts. More than 29 whole days after the build date,
		// Outdated shows a message and Newer shows the update dialog marked as expired, and both
		// then close the form. For example, a build 40 days old gives 40 > 29 and closes. Within
		// 29 days, a newer version is only announced.
		if (checker.GetStatus () == TrialState.Newer || checker.GetStatus () == TrialState.Outdated) {
			if ((DateTime.Now - BuildDate ()).Days > 29) {
				if (checker.GetStatus () == TrialState.Outdated)
					MessageBox.Show ("This version has expired.", "Version expired");
				else
					new AboutForm2 (checker.GetLatestVersion (), checker.GetUpdateUrl (), "Version expired").ShowDialog ();
				Close ();
				return;
			}
			new AboutForm2 (checker.GetLatestVersion (), checker.GetUpdateUrl ()).ShowDialog ();
		}
	}

	/// <summary>
	/// Reads the linker timestamp from the PE header of the running assembly and caches it. The
	/// 32-bit value at offset 60 gives the PE header's position, and the timestamp sits 8 bytes
	/// past it as seconds since 1970 UTC, converted here to local time. Only the first 2048 bytes
	/// are read, so the header must lie within them.
	/// </summary>
	private DateTime BuildDate() {
		if (!buildDate.HasValue) {
			const int c_PeHeaderOffset = 60;
			const int c_LinkerTimestampOffset = 8;
			var b = new byte[2048];
			System.IO.Stream s = new System.IO.FileStream(System.Reflection.Assembly.GetExecutingAssembly().Location, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			s.Read(b, 0, 2048);
			s.Close();

			var i = System.BitConverter.ToInt32(b, c_PeHeaderOffset);
			var secondsSince1970 = System.BitConverter.ToInt32(b, i + c_LinkerTimestampOffset);
			var dt = new DateTime(1970, 1, 1, 0, 0, 0);
			dt = dt.AddSeconds(secondsSince1970);
			buildDate = dt + TimeZone.CurrentTimeZone.GetUtcOffset(dt);
		}
		return buildDate.Value;
	}

	/// <summary>
	/// Compares the stored node's XML with the formatted text to decide whether changes are
	/// pending, and marks the bean label with "*" when they are. Text that parses as valid XML is
	/// also loaded into the props tab.
	/// </summary>
	void BeanText_TextChanged(object sender, EventArgs e) {
		if (!ignore_next_value_changed && currentName != null) {
			bool changed = spring.GetNode (currentName).GetXml () != ObjectNode.FormatXml (beanText.Text);
			if (ObjectNode.IsValidXml (beanText.Text))
				LoadProps (ObjectNode.FromElement (XElement.Parse (beanText.Text)));

			this.beanId.Text = currentName + (changed ? "*" : string.Empty);

			EnableSave (changed);
		}
	}

	void ClassName_TextChanged (object sender, EventArgs e) {
		UpdateBeanText ();
	}

	void IsAbstractCheckBox_CheckedChanged (object sender, EventArgs e) {
		UpdateBeanText ();
	}

	void LazyInitCheckBox_CheckedChanged (object sender, EventArgs e) {
		UpdateBeanText ();
	}

	void NameText_TextChanged (object sender, EventArgs e) {
		UpdateBeanText ();
	}

	void ValueText_TextChanged (object sender, EventArgs e) {
		UpdateBeanText ();
	}

	void ListStringComboBox_TextChanged (object sender, EventArgs e) {
		UpdateBeanText ();
		UpdateListButtons ();
	}

	void UpdateListButtons ()
	{
		this.listRemoveButton.Enabled = this.list.SelectedItem != null;
		this.listAddButton.Enabled = this.listStringComboBox.Text.Trim ().Length > 0 && this.listBeanComboBox.Text.Trim ().Length > 0;
	}

	/// <summary>
	/// Adds a property row with an empty name and selects it. Selecting fires the props list
	/// handler, which enables the property editor.
	/// </summary>
	void AddPropertyClicked (object sender, EventArgs e)
	{
		var el = ObjectNode.FromElement (XElement.Parse ("<property name=\"\" />"));
		var item = Make_ListViewItem (el);
		this.propsListView.Items.Add (item);
		item.Selected = true;
		UpdateBeanText ();
	}

	/// <summary>
	/// The new entry is selected, so GetModifiedValues writes the same combo text over it before
	/// serialising.
	/// </summary>
	void ListPageAddButtonClicked (object o, EventArgs e)
	{
		var idx = this.list.Items.Add (this.listStringComboBox.Text.Trim ());
		this.list.SelectedIndex = idx;
		UpdateBeanText ();
	}

	/// <summary>
	/// Rebuilds the bean from the form controls, then appends every child element of the stored
	/// bean that is not a property (local names compared case-insensitively), because the form
	/// edits only properties. A changed id enables the Raw Non-Spring box. The assignment to
	/// beanText fires BeanText_TextChanged while loading is still set, which updates the
	/// pending-change state.
	/// </summary>
	void UpdateBeanText () {
		// Without a selected bean, as at startup, there is nothing to rebuild.
		if (this.loading || this.currentName == null)
			return;
		this.loading = true;
		ObjectNode modified = GetModifiedValues ();
		ObjectNode current = spring.GetNode (currentName);
		var others = current.GetElement ().Elements ()
			.Where (element => string.Compare (element.Name.LocalName, "property", true) != 0)
			.ToArray ();
		foreach (XElement element in others)
			modified.GetElement ().Add (element);
		rawNonSpringCheckBox.Enabled = modified.GetName () != current.GetName ();
		beanText.Text = modified.GetXml ();
		this.loading = false;
	}

	/// <summary>
	/// Creates the bean in the stored file's namespace, taking id, class, abstract and lazy-init
	/// from the controls, with booleans written as "true" or "false". A selected property row is
	/// replaced by one built from the editor's active tab: a value on the string page, a ref on the
	/// bean page, or a typed list of bean refs on the list page. All rows are then appended in list
	/// order.
	/// </summary>
	ObjectNode GetModifiedValues ()
	{
		XNamespace ns = spring.GetFile (currentName).GetNamespace ();
		XElement toBeSaved = new XElement (ns.GetName ("bean"),
			new XAttribute ("id", beanIdTextBox.Text.Trim ()),
			new XAttribute ("class", classNameComboBox.Text.Trim ()),
			new XAttribute ("abstract", XmlConvert.ToString (isAbstractCheckBox.Checked)),
			new XAttribute ("lazy-init", XmlConvert.ToString (lazyInitCheckBox.Checked)));

		if (propsListView.SelectedItems.Count > 0) {

			XElement saveTo = null;

			if (propsTabControl.SelectedTab == stringPage) {
				saveTo = new XElement (ns.GetName ("property"),
					new XAttribute ("name", nameText.Text.Trim ()),
					new XAttribute ("value", valueText.Text.Trim ()));
			} else if (propsTabControl.SelectedTab == beanPage) {
				saveTo = new XElement (ns.GetName ("property"),
					new XAttribute ("name", nameText.Text.Trim ()),
					new XAttribute ("ref", valueComboBox.Text.Trim ()));
			} else if (propsTabControl.SelectedTab == listPage) {
				var listElement = new XElement (ns.GetName ("list"), new XAttribute ("value-type", listBeanComboBox.Text.Trim ()));
				saveTo = new XElement (ns.GetName ("property"), new XAttribute ("name", nameText.Text.Trim ()), listElement);
				// The combo text overwrites the selected list entry, so editing the combo edits
				// that entry in place.
				if (this.list.SelectedItem != null) {
					int selected = list.SelectedIndex;
					list.Items [selected] = listStringComboBox.Text.Trim ();
				}
				foreach (object s in list.Items)
					listElement.Add (new XElement (ns.GetName ("ref"), new XAttribute ("bean", (string)s)));
			}
			if (saveTo != null) {
				this.propsListView.BeginUpdate ();
				// The row is replaced, not edited, so its Tag holds the newly built element.
				int selected = this.propsListView.SelectedItems[0].Index;
				var item = Make_ListViewItem (ObjectNode.FromElement (saveTo));
				item.Selected = true;
				this.propsListView.Items [selected] = item;
				this.propsListView.EndUpdate ();
			}
		}

		foreach (ListViewItem item in propsListView.Items) {
			var be = (ObjectNode)item.Tag;
			toBeSaved.Add (be.GetElement ());
		}
		return ObjectNode.FromElement (toBeSaved);
	}

	/// <summary>
	/// When the id has changed (the box is enabled), the new id becomes the remembered name, so the
	/// renamed bean is reselected after the reload. When the box is also checked, references in
	/// each user bean are renamed, and that bean's file is saved unless it is the edited bean's own
	/// file.
	/// </summary>
	void SaveContext ()
	{
		if (this.rawNonSpringCheckBox.Enabled) {
			this.selectedName = this.beanIdTextBox.Text.Trim ();
			if (this.rawNonSpringCheckBox.Checked) {
				foreach (string user in spring.GetUsers (currentName)) {
					if (spring.GetNode (user).RenameReferences (currentName, selectedName)) {
						XmlFileStore file = spring.GetFile (user);
						if (file != spring.GetFile (currentName))
							file.Save ();
					}
				}
			}
		}
		spring.SetFileContent (currentName, beanText.Text);
		EnableSave (false);
		LoadContexts ();
		RestoreSelection ();
	}

	/// <summary>
	/// Discards pending edits by reloading the bean from the index.
	/// </summary>
	void ReverseContext (object sender, EventArgs e)
	{
		LoadBean (currentName);
	}

	/// <summary>
	/// Returns without adding if the prompt led to a save. The new bean's unique id is remembered
	/// as selectedName, so RestoreSelection selects it after the reload. The dialog preselects the
	/// current bean's file.
	/// </summary>
	void AddContext (object sender, EventArgs e)
	{
		if (ConfirmSave ())
			return;
		var dialog = new FileNameDialog (spring.GetFileNames ());
		if (currentName != null)
			dialog.SetSelectedName (spring.GetFileName (currentName));
		if (dialog.ShowDialog () == DialogResult.OK) {
			XNamespace ns = "http://www.springframework.org/schema/beans";
			selectedName = FileIndex.CreateUniqueName ();
			var bean = new XElement (ns.GetName ("bean"), new XAttribute ("id", selectedName));
			// A new file gets a new document containing only the new bean, under the chosen file
			// name in the current directory. Otherwise the bean is inserted into the existing
			// file.
			if (dialog.ShouldCreate ()) {
				// A new file is saved in the current directory under the chosen name and holds
				// only the new bean.
				var document = new XDocument (new XElement (ns.GetName ("beans"), bean));
				document.Save (Path.Combine (directory, dialog.GetSelectedName ()));
			} else {
				spring.InsertElement (bean, dialog.GetSelectedName ());
			}
			EnableSave (false);
			LoadContexts ();
			RestoreSelection ();
		}
	}

	public void OnAboutClicked(object o, EventArgs e) {
		new AboutForm().ShowDialog();
	}
	#endregion
}
