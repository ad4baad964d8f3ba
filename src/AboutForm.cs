/*
 * Shows an about dialog with two clickable pictures, a description label, a homepage label and a
 * close button. Clicking either picture passes a web address to Process.Start, and the close
 * button closes the form.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;
using System.ComponentModel;
using System.Drawing;

public sealed partial class AboutForm : Form
{

	const string appSite = "http://www.sample-works.example/top/";
	const string appDownloadSite = "http://www.sample-works.example/";

	PictureBox pictureBoxLogo;
	PictureBox pictureBoxMore;
	Label labelDesc;
	Label labelHomepage;
	Button buttonClose;

	public AboutForm()
		: base()
	{

		this.InitializeComponent();

		this.labelDesc.Text = this.labelDesc.Text.Replace("<VERSION-STRING>", Assembly.GetExecutingAssembly().GetName().Version.ToString(3));

	}

	void buttonClose_Click(object sender, EventArgs e)
	{
		this.Close();
	}

	void pictureBoxLogo_Click(object sender, EventArgs e)
	{
		Process.Start(AboutForm.appSite);
	}

	void pictureBoxMore_Click(object sender, EventArgs e)
	{
		Process.Start(AboutForm.appDownloadSite);
	}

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
		this.pictureBoxLogo = new PictureBox();
		this.pictureBoxMore = new PictureBox();
		this.labelDesc = new Label();
		this.labelHomepage = new Label();
		this.buttonClose = new Button();
		((ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
		((ISupportInitialize)(this.pictureBoxMore)).BeginInit();
		this.SuspendLayout();
		// 
		// pictureBoxLogo
		// 
		this.pictureBoxLogo.BorderStyle = BorderStyle.FixedSingle;
		this.pictureBoxLogo.Image = ResourceAccessor.GetLogoBitmap();
		this.pictureBoxLogo.Location = new System.Drawing.Point(12, 12);
		this.pictureBoxLogo.Name = "pictureBoxLogo";
		this.pictureBoxLogo.Size = new System.Drawing.Size(62, 62);
		this.pictureBoxLogo.TabIndex = 0;
		this.pictureBoxLogo.TabStop = false;
		this.pictureBoxLogo.Click += new System.EventHandler(this.pictureBoxLogo_Click);
		// 
		// pictureBoxMore
		// 
		this.pictureBoxMore.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
		this.pictureBoxMore.BorderStyle = BorderStyle.FixedSingle;
		this.pictureBoxMore.Image = ResourceAccessor.GetMoreBitmap();
		this.pictureBoxMore.Location = new System.Drawing.Point(218, 12);
		this.pictureBoxMore.Name = "pictureBoxMore";
		this.pictureBoxMore.Size = new System.Drawing.Size(62, 62);
		this.pictureBoxMore.TabIndex = 1;
		this.pictureBoxMore.TabStop = false;
		this.pictureBoxMore.Click += new System.EventHandler(this.pictureBoxMore_Click);
		// 
		// labelDesc
		// 
		this.labelDesc.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
		this.labelDesc.Location = new System.Drawing.Point(80, 12);
		this.labelDesc.Name = "labelDesc";
		this.labelDesc.Size = new System.Drawing.Size(132, 62);
		this.labelDesc.TabIndex = 2;
		this.labelDesc.Text = "IBS2010 <Ver. <VERSION-STRING>>" + System.Environment.NewLine + System.Environment.NewLine + "Imagenary Breaker Simulator 2010" + System.Environment.NewLine + "格闘ゲームシステムシミュレータ";
		this.labelDesc.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// labelHomepage
		// 
		this.labelHomepage.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
						| AnchorStyles.Right)));
		this.labelHomepage.Location = new System.Drawing.Point(12, 77);
		this.labelHomepage.Name = "labelHomepage";
		this.labelHomepage.Size = new System.Drawing.Size(268, 23);
		this.labelHomepage.TabIndex = 3;
		this.labelHomepage.Text = "http://www.sample-works.example/top/";
		this.labelHomepage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
		// 
		// buttonClose
		// 
		this.buttonClose.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
						| AnchorStyles.Right)));
		this.buttonClose.Location = new System.Drawing.Point(15, 108);
		this.buttonClose.Name = "buttonClose";
		this.buttonClose.Size = new System.Drawing.Size(265, 23);
		this.buttonClose.TabIndex = 4;
		this.buttonClose.Text = "閉じる";
		this.buttonClose.UseVisualStyleBackColor = true;
		this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
		// 
		// AboutForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(292, 143);
		this.ControlBox = false;
		this.Controls.Add(this.buttonClose);
		this.Controls.Add(this.labelHomepage);
		this.Controls.Add(this.labelDesc);
		this.Controls.Add(this.pictureBoxMore);
		this.Controls.Add(this.pictureBoxLogo);
		this.FormBorderStyle = FormBorderStyle.FixedDialog;
		this.Name = "AboutForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "AboutForm";
		this.TopMost = true;
		((ISupportInitialize)(this.pictureBoxLogo)).EndInit();
		((ISupportInitialize)(this.pictureBoxMore)).EndInit();
		this.ResumeLayout(false);

	}

}
