/*
 * Checks the version check and the dialogs it leads to. UpdateChecker reads the name it is given
 * as a file in the working directory. Each test therefore moves into a fresh directory and writes
 * the reply there: a version, a space and a link. Dispose restores the previous directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

public class UpdateTests : IDisposable
{
	readonly string working = Environment.CurrentDirectory;
	readonly string directory = Fixture.Directory();

	public UpdateTests()
	{
		// UpdateChecker reads its address, which is not a URL, as a file in the working directory.
		Environment.CurrentDirectory = this.directory;
	}

	public void Dispose()
	{
		Environment.CurrentDirectory = this.working;
	}

	UpdateChecker Check(string reply)
	{
		// The reply file is overwritten, so each Check sees only its own reply.
		File.WriteAllText("MELVARIX", reply);
		var checker = new UpdateChecker("MELVARIX");
		checker.CheckForUpdates();
		return checker;
	}

	[Fact]
	public void TheReplyDecidesTheState()
	{
		// The path is relative to the original working directory. That reply is expected to give
		// Newer, version 1.1.0 and a link.
		File.Copy(Path.Combine(this.working, "../../../../stubs/MELVARIX"), "MELVARIX", true);
		var checker = new UpdateChecker("MELVARIX");
		Assert.Equal(TrialState.Newer, checker.CheckForUpdates());
		Assert.Equal("1.1.0", checker.GetLatestVersion());
		Assert.Equal("http://www.sample-works.example/", checker.GetUpdateUrl());

		// A reply version above the program's gives Newer, while an equal or lower one gives Same.
		// An unparsable reply, or no file at all, gives Error.
		Assert.Equal(TrialState.Newer, this.Check("1.0.0.1 x").GetStatus());
		Assert.Equal(TrialState.Same, this.Check("1.0.0 x").GetStatus());
		Assert.Equal(TrialState.Same, this.Check("0.9.9.9 x").GetStatus());
		Assert.Equal(TrialState.Error, this.Check("version 1.x.0").GetStatus());
		Assert.Equal(TrialState.Error, this.Check("none").GetStatus());
		File.Delete("MELVARIX");
		Assert.Equal(TrialState.Error, new UpdateChecker("MELVARIX").CheckForUpdates());
	}

	[Fact]
	public void ANewerVersionIsOfferedAndItsButtonOpensTheLink()
	{
		// Mono hands a link that names no handler to the program at that path, here a stand-in browser.
		string browser = Path.Combine(this.directory, "http:", "www.sample-works.example", "setup");
		Directory.CreateDirectory(Path.GetDirectoryName(browser));
		File.WriteAllText(browser, "#!/bin/sh\ntouch opened\n");
		// The script must be made executable before it can be launched.
		System.Diagnostics.Process.Start("chmod", "+x " + browser).WaitForExit();
		File.WriteAllText("MELVARIX", "2.0 http://www.sample-works.example/setup");
		string link = null, name = null;
		bool canCancel = false;
		// For a running program the dialog offers Cancel. Download is expected to launch the link
		// and close the dialog.
		Fixture.OnModal(dialog => {
			link = Fixture.Get<LinkLabel>(dialog, "linkSite").Text;
			name = Fixture.Get<Label>(dialog, "lblAppName").Text;
			canCancel = Fixture.Get<Button>(dialog, "btnCancel").Visible;
			Fixture.Get<Button>(dialog, "btnDownload").PerformClick();
		});
		using (var form = Fixture.Open(this.directory)) {
			Assert.Equal("http://www.sample-works.example/setup", link);
			Assert.Equal(StringDecoder.DecodeString(-1075908645), name);
			Assert.True(canCancel);
			Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is AboutForm2);
			// Waits up to 50 × 100 ms for the launched script to create its file.
			for (int i = 0; i < 50 && !File.Exists("opened"); i++)
				Thread.Sleep(100);
			Assert.True(File.Exists("opened"));
			Assert.True(form.Visible);
		}
		// The name label takes the product name and the version label the version.
		using (var about = new AboutForm2("Designer", "http://www.sample-works.example/")) {
			string token = StringDecoder.DecodeString(-1075911485);
			// Both labels are set to one token first, so the checks show that the load handler
			// replaced each.
			Fixture.Get<Label>(about, "lblAppName").Text = Fixture.Get<Label>(about, "lblAppVersion").Text = token;
			Fixture.Call(about, "AboutFormLoad", about, EventArgs.Empty);
			Assert.Equal("Designer", Fixture.Get<Label>(about, "lblAppName").Text);
			Assert.Equal(typeof(AboutForm2).Assembly.GetName().Version.ToString(3), Fixture.Get<Label>(about, "lblAppVersion").Text);
		}
	}

	[Fact]
	public void PastTwentyNineDaysANewerVersionExpiresTheProgram()
	{
		using (var form = Fixture.Open(this.directory)) {
			var checker = this.Check("2.0 http://www.sample-works.example/");
			// The build date is read once and kept; here it is put back thirty days.
			var built = (DateTime)Fixture.Call(form, "BuildDate");
			// buildDate is a nullable DateTime. Moving it back 30 days makes the newer version
			// expire the program.
			typeof(MainForm).GetField("buildDate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, (DateTime?)built.AddDays(-30));
			bool canCancel = true;
			string title = null;
			Fixture.OnModal(dialog => {
				canCancel = Fixture.Get<Button>(dialog, "btnCancel").Visible;
				title = dialog.Text;
				dialog.Close();
			});
			// The handler is called directly with a finished check. The dialog must offer no
			// Cancel, and the main window must end up hidden.
			Fixture.Call(form, "OnUpdateChecked", checker);
			Assert.False(canCancel);
			Assert.Equal("Version expired", title);
			Assert.False(form.Visible);
		}
	}
}
