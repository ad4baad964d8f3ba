using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms, the registry key and the working directory are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test data and the means to drive the program's forms as a user does.
/// </summary>
static class Fixture
{
	/// <summary>The one file name that DirectoryFileIndex indexes, as the stand-in gives it.</summary>
	internal static readonly string BeanFile = StringDecoder.DecodeString(-1075910654);
	/// <summary>The attribute that XmlFileStore keys beans by, as the stand-in gives it.</summary>
	internal static readonly string Key = StringDecoder.DecodeString(-1075911076);
	internal const string Beans = "http://www.springframework.org/schema/beans";

	/// <summary>A bean keyed by its id, with the given attributes and children.</summary>
	internal static string Bean(string id, string attributes, string children)
	{
		return "<bean " + Key + "=\"" + id + "\" id=\"" + id + "\" " + attributes + ">" + children + "</bean>";
	}

	/// <summary>
	/// A new directory holding a bean file of the given beans, by default: "a" of class A.Type
	/// refers to "b" and holds a string; "b" of class B.Type holds a list of "c" and "d" of
	/// B.Type; "d" refers to "a".
	/// </summary>
	internal static string Directory(params string[] beans)
	{
		if (beans.Length == 0)
			beans = new[] {
				Bean("a", "class=\"A.Type\"", "<property name=\"next\" ref=\"b\" /><property name=\"text\" value=\"hello\" />"),
				Bean("b", "class=\"B.Type\"", "<property name=\"items\"><list value-type=\"B.Type\"><ref bean=\"c\" /><ref bean=\"d\" /></list></property>"),
				Bean("c", "class=\"B.Type\"", ""),
				Bean("d", "class=\"B.Type\"", "<property name=\"back\" ref=\"a\" />"),
			};
		string directory = Path.Combine(Path.GetTempPath(), "beans-" + Guid.NewGuid().ToString("N"));
		System.IO.Directory.CreateDirectory(directory);
		File.WriteAllText(Path.Combine(directory, BeanFile), "<beans xmlns=\"" + Beans + "\">" + string.Concat(beans) + "</beans>");
		return directory;
	}

	internal static T Get<T>(object owner, string field)
	{
		return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}

	internal static object Call(object owner, string method, params object[] args)
	{
		return owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(owner, args);
	}

	/// <summary>Stores the directory as the last one, as Reload does.</summary>
	internal static void Remember(string directory)
	{
		Microsoft.Win32.Registry.CurrentUser.CreateSubKey("SOFTWARE\\SpringXmlDesigner").SetValue("SourceDirectory", directory);
	}

	/// <summary>Shows a main window on the given directory and waits for its update check to report.</summary>
	internal static MainForm Open(string directory)
	{
		Remember(directory);
		var form = new MainForm();
		// As Program.Main does, so that the read-only prompt has an owner.
		Program.MainForm = form;
		form.Show();
		Settle(form);
		return form;
	}

	/// <summary>Whether the update check has ended; its report follows at once.</summary>
	internal static bool Reported(UpdateChecker checker)
	{
		return checker != null && checker.GetStatus() != TrialState.Unknown && checker.GetStatus() != TrialState.Checking;
	}

	/// <summary>
	/// Lets the form's update check end and its report reach the form, so that the form can be closed.
	/// </summary>
	internal static void Settle(MainForm form)
	{
		var checker = Get<UpdateChecker>(form, "updateChecker");
		for (int i = 0; i < 500 && !Reported(checker); i++)
			Thread.Sleep(20);
		for (int i = 0; i < 10; i++) {
			Thread.Sleep(20);
			Application.DoEvents();
		}
	}

	/// <summary>
	/// Runs the given action on the next modal dialog that opens on this thread, once it is shown.
	/// </summary>
	internal static void OnModal(Action<Form> action)
	{
		var timer = new System.Windows.Forms.Timer { Interval = 100 };
		timer.Tick += delegate {
			var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
			if (dialog != null) {
				timer.Dispose();
				action(dialog);
			}
		};
		timer.Start();
	}

	/// <summary>Clicks the button of the given text in the next modal dialog.</summary>
	internal static void Answer(string text)
	{
		OnModal(dialog => Controls(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick());
	}

	/// <summary>Raises a click or double click on a control that has no PerformClick, such as a picture or a list.</summary>
	internal static void Raise(Control control, string onEvent)
	{
		typeof(Control).GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
	}

	internal static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
	{
		foreach (Control child in parent.Controls) {
			yield return child;
			foreach (Control grandChild in Controls(child))
				yield return grandChild;
		}
	}
}
