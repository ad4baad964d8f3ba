using System;
using System.Windows.Forms;

internal static class Program
{
	/// <summary>The Form instance that is created when this application starts.</summary>
	internal static Form MainForm;
	/// <summary>The extension of the bean XML files that this application edits.</summary>
	internal const string AppFileExtensionName = ".xml";
	/// <summary>
	/// The main entry point for the application.
	/// </summary>
	[STAThread]
	private static void Main()
	{
		// Visual styles and the text rendering default must be set before any control is created,
		// or they are ignored for that control.
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		MainForm mainForm = new MainForm();
		// Assigned before Run so that dialogs such as the read-only prompt in XmlFileStore have an
		// owner as soon as the form's message loop starts.
		Program.MainForm = mainForm;
		Application.Run(mainForm);
	}
}
