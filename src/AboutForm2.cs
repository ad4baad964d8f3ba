using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

/// <summary>
/// About dialog showing the product and version information and a website link.
/// </summary>
public sealed class AboutForm2 : Form
{
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Label lblAppName;
	private System.Windows.Forms.LinkLabel linkSite;
	private System.Windows.Forms.Label lblAppVersion;
	private System.Windows.Forms.Button btnCancel;
	private System.Windows.Forms.Button btnDownload;
	private string appVersion;
	private string productName;
	
	/// <summary>
	/// Constructs a new AboutForm2 instance.
	/// </summary>
	/// <param name="productName">The product name.</param>
	/// <param name="appSite">The application website.</param>
	/// <param name="title">The window title; when given, the close button is hidden.</param>
	public AboutForm2(string productName, string appSite, string title)
	{
		// Controls must exist before linkSite and btnCancel are set below.
		InitializeComponent();
		SetProductName(productName);
		this.linkSite.Text = appSite;
		// Check if a title was given.
		if (title != null) {
			// When a title is given, the form has no close button and no control box. That leaves
			// btnDownload as the only way to close it.
			this.btnCancel.Visible = false;
			this.Text = title;
		}
	}
	
	/// <summary>
	/// Constructs a new AboutForm2 instance.
	/// </summary>
	/// <param name="productName">The product name.</param>
	/// <param name="appSite">The application website.</param>
	public AboutForm2(string productName, string appSite) : this(productName, appSite, null)
	{
	}
	
	void OnCancelBtnClick(object sender, EventArgs e)
	{
		Close();
	}
	
	/// <summary>
	/// Opens the URL provided in the link site box when the user tells it to.
	/// </summary>
	void LinkSiteOpen()
	{
		// Process.Start hands the label text to the shell, so the text that is shown is exactly
		// what gets launched.
		System.Diagnostics.Process.Start(this.linkSite.Text);
	}
	
	/// <summary>
	/// Gets the version string shown by this dialog.
	/// </summary>
	public string GetVersion()
	{
		return this.appVersion;
	}
	
	/// <summary>
	/// Sets the version string shown by this dialog.
	/// </summary>
	/// <param name="version">The new version.</param>
	public void SetVersion(string version)
	{
		this.appVersion = version;
	}
	
	/// <summary>
	/// Gets the product name shown by this dialog.
	/// </summary>
	public string GetProductName()
	{
		return this.productName;
	}
	
	/// <summary>
	/// Sets the product name shown by this dialog.
	/// </summary>
	/// <param name="name">The new product name.</param>
	void SetProductName(string name)
	{
		this.productName = name;
	}
	
	void AboutFormLoad(object sender, EventArgs e)
	{
		int stopAt;
		// Check if the app version was defined.
		if (GetVersion() != null) {
			// Get the number of dot-parts in the app version.
			stopAt = GetVersion().Split('.').Length;
		} else {
			stopAt = 3;
		}
		// stopAt comes from the explicit version when one is set. For example, "2.0" gives 2, and
		// the product name is then cut to its first two dot-parts.
		lblAppVersion.Text = lblAppVersion.Text.Replace(StringDecoder.DecodeString(-1075911485), GetVersion() ?? System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString(stopAt));
		// Get the leading parts of the product name, add them back together.
		this.lblAppName.Text = this.lblAppName.Text.Replace(StringDecoder.DecodeString(-1075911485), string.Join(StringDecoder.DecodeString(-1075908676), GetProductName().Split('.').Take(stopAt).ToArray()));
	}
	
	protected override void Dispose(bool disposing)
	{
		// Components are disposed only on an explicit Dispose, not during finalization.
		if (disposing && (components != null)) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	
	void InitializeComponent()
	{
		this.lblAppName = new System.Windows.Forms.Label();
		this.linkSite = new System.Windows.Forms.LinkLabel();
		this.lblAppVersion = new System.Windows.Forms.Label();
		this.btnCancel = new System.Windows.Forms.Button();
		this.btnDownload = new System.Windows.Forms.Button();
		this.SuspendLayout();
		// 
		// lblAppName
		// 
		this.lblAppName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
		| System.Windows.Forms.AnchorStyles.Right)));
		this.lblAppName.Location = new System.Drawing.Point(12, 9);
		this.lblAppName.Name = StringDecoder.DecodeString(-1075908684);
		this.lblAppName.Size = new System.Drawing.Size(289, 18);
		this.lblAppName.TabIndex = 0;
		this.lblAppName.Text = StringDecoder.DecodeString(-1075908645);
		// 
		// linkSite
		// 
		this.linkSite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
		| System.Windows.Forms.AnchorStyles.Right)));
		this.linkSite.Location = new System.Drawing.Point(12, 55);
		this.linkSite.Name = StringDecoder.DecodeString(-1075908613);
		this.linkSite.Size = new System.Drawing.Size(289, 33);
		this.linkSite.TabIndex = 1;
		this.linkSite.TabStop = true;
		this.linkSite.Text = StringDecoder.DecodeString(-1075911455);
		this.linkSite.TextAlign = System.Drawing.ContentAlignment.TopCenter;
		this.linkSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler((sender, e) => {
		    LinkSiteOpen();
		});
		// 
		// lblAppVersion
		// 
		this.lblAppVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
		| System.Windows.Forms.AnchorStyles.Right)));
		this.lblAppVersion.Location = new System.Drawing.Point(12, 37);
		this.lblAppVersion.Name = StringDecoder.DecodeString(-1075908632);
		this.lblAppVersion.Size = new System.Drawing.Size(289, 18);
		this.lblAppVersion.TabIndex = 2;
		this.lblAppVersion.Text = StringDecoder.DecodeString(-1075908837);
		// 
		// btnCancel
		// 
		this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.btnCancel.Location = new System.Drawing.Point(81, 93);
		this.btnCancel.Name = StringDecoder.DecodeString(-1075911297);
		this.btnCancel.Size = new System.Drawing.Size(107, 23);
		this.btnCancel.TabIndex = 3;
		this.btnCancel.Text = StringDecoder.DecodeString(-1075908822);
		this.btnCancel.UseVisualStyleBackColor = true;
		this.btnCancel.Click += new System.EventHandler(this.OnCancelBtnClick);
		// 
		// btnDownload
		// 
		this.btnDownload.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.btnDownload.Location = new System.Drawing.Point(194, 93);
		this.btnDownload.Name = StringDecoder.DecodeString(-1075908776);
		this.btnDownload.Size = new System.Drawing.Size(107, 23);
		this.btnDownload.TabIndex = 4;
		this.btnDownload.Text = StringDecoder.DecodeString(-1075908788);
		this.btnDownload.UseVisualStyleBackColor = true;
		this.btnDownload.Click += new System.EventHandler((sender, e) => {
			this.LinkSiteOpen();
			this.Close();
		});
		// 
		// AboutForm2
		// 
		this.AcceptButton = this.btnDownload;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.CancelButton = this.btnCancel;
		this.ClientSize = new System.Drawing.Size(311, 126);
		this.ControlBox = false;
		this.Controls.Add(this.btnDownload);
		this.Controls.Add(this.btnCancel);
		this.Controls.Add(this.lblAppVersion);
		this.Controls.Add(this.linkSite);
		this.Controls.Add(this.lblAppName);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Name = StringDecoder.DecodeString(-1075908746);
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = StringDecoder.DecodeString(-1075908763);
		this.TopMost = true;
		this.Load += new System.EventHandler(AboutFormLoad);
		this.ResumeLayout(false);
	}
}
