using System.Windows.Forms;

partial class FileNameDialog
{
	/// <summary>
	/// Required designer variable.
	/// </summary>
	System.ComponentModel.IContainer components = null;

	Label labelFilePath;
	ComboBox comboBoxFilePath;
	Button buttonOK;
	Button buttonCancel;
	CheckBox checkBoxCreate;

	protected override void Dispose(bool disposing)
	{
		if (disposing && (this.components != null))
		{
			this.components.Dispose();
		}
		base.Dispose(disposing);
	}

	void InitializeComponent()
	{
		this.labelFilePath = new Label();
		this.comboBoxFilePath = new ComboBox();
		this.buttonOK = new Button();
		this.buttonCancel = new Button();
		this.checkBoxCreate = new CheckBox();
		this.SuspendLayout();
		// 
		// labelFilePath
		// 
		this.labelFilePath.AutoSize = true;
		this.labelFilePath.Location = new System.Drawing.Point(9, 9);
		this.labelFilePath.Name = "labelFilePath";
		this.labelFilePath.Size = new System.Drawing.Size(123, 13);
		this.labelFilePath.TabIndex = 0;
		this.labelFilePath.Text = "ファイル名を指定してください:";
		// 
		// comboBoxFilePath
		// 
		this.comboBoxFilePath.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
		this.comboBoxFilePath.FormattingEnabled = true;
		this.comboBoxFilePath.Location = new System.Drawing.Point(12, 31);
		this.comboBoxFilePath.Name = "comboBoxFilePath";
		this.comboBoxFilePath.Size = new System.Drawing.Size(268, 21);
		this.comboBoxFilePath.TabIndex = 1;
		this.comboBoxFilePath.TextChanged += new System.EventHandler(this.comboBoxFilePath_TextChanged);
		// 
		// buttonOK
		// 
		this.buttonOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
		this.buttonOK.Enabled = false;
		this.buttonOK.Location = new System.Drawing.Point(124, 96);
		this.buttonOK.Name = "buttonOK";
		this.buttonOK.Size = new System.Drawing.Size(75, 23);
		this.buttonOK.TabIndex = 2;
		this.buttonOK.Text = "OK";
		this.buttonOK.UseVisualStyleBackColor = true;
		this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
		// 
		// buttonCancel
		// 
		this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
		this.buttonCancel.DialogResult = DialogResult.Cancel;
		this.buttonCancel.Location = new System.Drawing.Point(205, 96);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.Size = new System.Drawing.Size(75, 23);
		this.buttonCancel.TabIndex = 3;
		this.buttonCancel.Text = "キャンセル";
		this.buttonCancel.UseVisualStyleBackColor = true;
		this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
		// 
		// checkBoxCreate
		// 
		this.checkBoxCreate.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
		this.checkBoxCreate.Location = new System.Drawing.Point(12, 58);
		this.checkBoxCreate.Name = "checkBoxCreate";
		this.checkBoxCreate.Size = new System.Drawing.Size(268, 32);
		this.checkBoxCreate.TabIndex = 4;
		this.checkBoxCreate.Text = "\"<VERSION-STRING>\" を新規に作成します";
		this.checkBoxCreate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
		this.checkBoxCreate.UseVisualStyleBackColor = true;
		this.checkBoxCreate.Visible = false;
		this.checkBoxCreate.CheckedChanged += new System.EventHandler(this.checkBoxCreate_CheckedChanged);
		// 
		// FileNameDialog
		// 
		this.AcceptButton = this.buttonOK;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.CancelButton = this.buttonCancel;
		this.ClientSize = new System.Drawing.Size(292, 131);
		this.ControlBox = false;
		this.Controls.Add(this.checkBoxCreate);
		this.Controls.Add(this.buttonCancel);
		this.Controls.Add(this.buttonOK);
		this.Controls.Add(this.comboBoxFilePath);
		this.Controls.Add(this.labelFilePath);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.Name = "FileNameDialog";
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "ファイル名の指定";
		this.Load += new System.EventHandler(this.FileNameDialog_Load);
		this.ResumeLayout(false);
		this.PerformLayout();

	}
}
