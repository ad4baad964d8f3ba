/*
 * Checks how the program starts and the directory features. Main is run on its own STA thread,
 * polled from the test thread, and read through Invoke on the UI thread. Once the beans are listed
 * and the update check has reported, the window is closed. The other tests cover the
 * working-directory fallback, the folder dialog, Reload and the About box.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class StartTests
{
	[Fact]
	public void MainOpensTheWindowOnTheLastDirectory()
	{
		string directory = Fixture.Directory();
		Fixture.Remember(directory);
		string title = null, shown = null;
		DateTime built = DateTime.MinValue;
		string[] beans = null;
		// Main is static and non-public. Invoking it with null arguments works only because it
		// takes no parameters.
		var thread = new Thread(() => typeof(Program).GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null));
		// Windows Forms needs a single-threaded apartment.
		thread.SetApartmentState(ApartmentState.STA);
		// Cleared so the poll waits for the form this Main creates, not one left over from another
		// test.
		Program.MainForm = null;
		thread.Start();
		bool closed = false;
		// The poll gives up after 400 × 50 ms, 20 seconds.
		for (int i = 0; i < 400 && !closed; i++) {
			Thread.Sleep(50);
			var form = Program.MainForm;
			// Invoke needs a created handle, and it runs the lambda on the form's own thread.
			if (form != null && form.IsHandleCreated)
				form.Invoke(new Action(() => {
					// Closes one turn after the update check has reported, so that its report is not sent to a closed form.
					if (beans != null) {
						form.Close();
						closed = true;
						return;
					}
					var names = Fixture.Get<ListBox>(form, "bean_names").Items.Cast<string>().ToArray();
					if (names.Length == 0 || !Fixture.Reported(Fixture.Get<UpdateChecker>(form, "updateChecker")))
						return;
					beans = names;
					title = form.Text;
					built = (DateTime)Fixture.Call(form, "BuildDate");
					shown = Fixture.Get<TextBox>(form, "xmlDirectory").Text;
				}));
		}
		// Main returns once its window closes.
		Assert.True(thread.Join(10000));

		var version = Assembly.GetAssembly(typeof(MainForm)).GetName().Version.ToString(3);
		// The expiry date is the link time plus 28 days, and the link time is this build's.
		Assert.InRange(DateTime.Now - built, TimeSpan.Zero, TimeSpan.FromDays(1));
		// The version uses three parts. A build date of the 1st would put "expires" at the 29th.
		Assert.Equal("Spring XML Designer Version " + version + " (expires " + (built + TimeSpan.FromDays(28)).ToShortDateString(), title);
		Assert.Equal(directory, shown);
		Assert.Equal(new[] { "a", "b", "c", "d" }, beans.OrderBy(b => b));
	}
}

public class DirectoryTests
{
	[Fact]
	public void WithoutALastDirectoryTheWorkingDirectoryIsShown()
	{
		string directory = Fixture.Directory();
		// Passing false stops DeleteValue from throwing when the value is already absent.
		Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\SpringXmlDesigner").DeleteValue("SourceDirectory", false);
		string working = Environment.CurrentDirectory;
		Environment.CurrentDirectory = directory;
		// The working directory is shared by the process, so it is restored in finally.
		try {
			// The form is never shown; the constructor alone fills the box.
			using (var form = new MainForm())
				Assert.Equal(directory, Fixture.Get<TextBox>(form, "xmlDirectory").Text);
		} finally {
			Environment.CurrentDirectory = working;
		}
	}

	[Fact]
	public void TheFolderDialogFillsTheDirectoryBox()
	{
		using (var form = Fixture.Open(Fixture.Directory())) {
			// Selecting the tree's first root and answering OK is expected to fill the box with
			// the desktop path.
			Fixture.OnModal(dialog => {
				var tree = Fixture.Controls(dialog).OfType<TreeView>().Single();
				tree.SelectedNode = tree.Nodes[0];
				Fixture.Answer("OK");
			});
			Fixture.Get<Button>(form, "directoryDialogButton").PerformClick();
			Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), Fixture.Get<TextBox>(form, "xmlDirectory").Text);
		}
	}

	[Fact]
	public void ReloadStoresTheDirectoryAndListsTheBeansOfItsBeanFile()
	{
		using (var form = Fixture.Open(Fixture.Directory())) {
			// "y" lacks the key attribute, and other.xml does not match the indexed name, so it is
			// skipped.
			string other = Fixture.Directory(Fixture.Bean("x", "class=\"X\"", ""), "<bean id=\"y\" />");
			File.WriteAllText(Path.Combine(other, "other.xml"), "<beans>" + Fixture.Bean("z", "", "") + "</beans>");
			Fixture.Get<TextBox>(form, "xmlDirectory").Text = other;
			Fixture.Get<Button>(form, "reloadButton").PerformClick();

			Assert.Equal(other, Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\SpringXmlDesigner").GetValue("SourceDirectory"));
			// Only the file named by the pattern is indexed; a bean without the key attribute gets a generated name.
			Assert.Equal(new[] { "!anonymousobject0anonymous!", "x" }, Fixture.Get<ListBox>(form, "bean_names").Items.Cast<string>().ToArray());
		}
	}
}

public class AboutTests
{
	[Fact]
	public void ThePictureOpensAboutWithTheVersionAndCloseClosesIt()
	{
		using (var form = Fixture.Open(Fixture.Directory())) {
			string text = null;
			Fixture.OnModal(dialog => {
				text = Fixture.Get<Label>(dialog, "labelDesc").Text;
				Fixture.Answer("閉じる");
			});
			// PictureBox has no PerformClick, so OnClick is raised directly.
			Fixture.Raise(Fixture.Get<PictureBox>(form, "AboutBox"), "OnClick");
			Assert.Contains("<Ver. " + typeof(MainForm).Assembly.GetName().Version.ToString(3) + ">", text);
			// After its close button is pressed, no AboutForm remains open.
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is AboutForm);
		}
	}
}
