/*
 * Drives the main window as a user would and checks both its controls and the bean file on disk.
 * Each test gets a fresh directory holding the default beans: "a" refers to "b", "b" lists "c" and
 * "d", and "d" refers to "a". It then opens a MainForm on that directory. Controls are reached
 * through the form's private fields by name. Stored rereads the file, so a check sees only what a
 * save actually wrote. Modal prompts are answered by scheduling a click before the call that opens
 * them.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

public class EditTests : IDisposable
{
	/// <summary>
	/// Field initializers run before the constructor, so the directory exists when Open records it
	/// and loads it.
	/// </summary>
	readonly string directory = Fixture.Directory();
	readonly MainForm form;

	public EditTests()
	{
		// Open stores the directory as the last one, shows the form and waits for the update check
		// to report, so Dispose never meets a pending report.
		this.form = Fixture.Open(this.directory);
	}

	public void Dispose()
	{
		this.form.Dispose();
	}

	/// <summary>
	/// Fixture.Get throws if no private instance field has this name, and the cast throws if the
	/// field holds another type.
	/// </summary>
	T Control<T>(string name)
	{
		return Fixture.Get<T>(this.form, name);
	}

	/// <summary>
	/// Cast&lt;string&gt; throws if the list holds anything but strings.
	/// </summary>
	string[] Items(string list)
	{
		return this.Control<ListBox>(list).Items.Cast<string>().ToArray();
	}

	/// <summary>
	/// Setting SelectedItem runs the same selection handlers that a user's click would.
	/// </summary>
	void Select(string bean)
	{
		this.Control<ListBox>("bean_names").SelectedItem = bean;
	}

	/// <summary>The bean of the given id as the file on disk holds it.</summary>
	XElement Stored(string id)
	{
		// The file is reread on each call. SingleOrDefault gives null when no top-level element
		// has this id and throws when two have it.
		return XElement.Load(Path.Combine(this.directory, Fixture.BeanFile)).Elements().SingleOrDefault(b => (string)b.Attribute("id") == id);
	}

	[Fact]
	public void Browse()
	{
		// With "b" selected, bean_ids lists the beans that use it ("a") and ref_ids lists the ids
		// it refers to ("c" and "d", from its list).
		this.Select("b");
		Assert.Equal(new[] { "a" }, this.Items("bean_ids"));
		Assert.Equal(new[] { "c", "d" }, this.Items("ref_ids"));
		Assert.Equal("b", this.Control<Label>("beanId").Text);
		Assert.Contains("<ref bean=\"c\" />", this.Control<TextBox>("beanText").Text);

		// Choosing a user fills context_names with that bean's own users: "d" is the bean that
		// refers to "a".
		this.Control<ListBox>("bean_ids").SelectedItem = "a";
		Assert.Equal(new[] { "d" }, this.Items("context_names"));
		this.Control<ListBox>("ref_ids").SelectedItem = "d";
		Assert.Equal(new[] { "a" }, this.Items("ref_names"));

		this.Control<ListBox>("ref_names").SelectedItem = "a";
		// ListBox has no method that performs a double click, so the protected OnDoubleClick is
		// invoked. The double click moves the main selection to "a".
		Fixture.Raise(this.Control<ListBox>("ref_names"), "OnDoubleClick");
		Assert.Equal("a", this.Control<ListBox>("bean_names").SelectedItem);
		Assert.Equal("a", this.Control<Label>("beanId").Text);
	}

	[Fact]
	public void EditAsText()
	{
		this.Select("a");
		var text = this.Control<TextBox>("beanText");
		// The text must equal its own reparse, so the box shows XElement's indented form. The next
		// check expects children indented by two spaces, with the namespace declared only on the
		// root.
		Assert.Equal(XElement.Parse(text.Text).ToString(), text.Text);
		Assert.Contains(Environment.NewLine + "  <property name=\"next\" ref=\"b\" />", text.Text);
		Assert.False(this.Control<Button>("saveButton").Enabled);

		// A text edit marks the bean as changed: the label gains "*", Save and Reverse turn on,
		// and the class box follows the parsed text.
		text.Text = text.Text.Replace("A.Type", "A.Other");
		Assert.Equal("a*", this.Control<Label>("beanId").Text);
		Assert.True(this.Control<Button>("saveButton").Enabled);
		Assert.True(this.Control<Button>("reverseButton").Enabled);
		Assert.Equal("A.Other", this.Control<ComboBox>("classNameComboBox").Text);

		// While the text does not parse, the props tab keeps what it had.
		text.Text = text.Text.Replace("A.Other", "A.Third") + "<";
		Assert.Equal("A.Other", this.Control<ComboBox>("classNameComboBox").Text);
	}

	[Fact]
	public void EditTheBeanOnThePropsTab()
	{
		// With no bean selected, a flag changes nothing and later edits still reach the text.
		this.Control<CheckBox>("isAbstractCheckBox").Checked = true;
		this.Select("a");
		Assert.Equal("a", this.Control<TextBox>("beanIdTextBox").Text);
		var className = this.Control<ComboBox>("classNameComboBox");
		Assert.Equal("A.Type", className.Text);
		// The class box offers the distinct class names of the indexed beans.
		Assert.Equal(new[] { "A.Type", "B.Type" }, className.Items.Cast<string>());

		this.Control<TextBox>("beanIdTextBox").Text = "a2";
		className.Text = "C.Type";
		this.Control<CheckBox>("isAbstractCheckBox").Checked = true;
		this.Control<CheckBox>("lazyInitCheckBox").Checked = true;
		// Each props-tab edit rewrites the text box. Parsing it back shows the new id, the new
		// class and both flags, with the two properties still in place.
		var bean = XElement.Parse(this.Control<TextBox>("beanText").Text);
		Assert.Equal("a2", (string)bean.Attribute("id"));
		Assert.Equal("C.Type", (string)bean.Attribute("class"));
		Assert.Equal("true", (string)bean.Attribute("abstract"));
		Assert.Equal("true", (string)bean.Attribute("lazy-init"));
		Assert.Equal(2, bean.Elements().Count());
		Assert.Equal("a*", this.Control<Label>("beanId").Text);
	}

	/// <summary>
	/// These are the bean's child elements in document order, read from the editor rather than from
	/// disk.
	/// </summary>
	XElement[] Properties()
	{
		return XElement.Parse(this.Control<TextBox>("beanText").Text).Elements().ToArray();
	}

	/// <summary>
	/// The tab is switched before an item is selected. The index counts property elements in file
	/// order.
	/// </summary>
	void SelectProperty(int index)
	{
		this.Control<TabControl>("tabControl1").SelectedTab = this.Control<TabPage>("tabPage2");
		this.Control<ListView>("propsListView").Items[index].Selected = true;
	}

	[Fact]
	public void EditPropertiesAsAStringOrABeanReference()
	{
		this.Select("a");
		this.SelectProperty(0);
		Assert.Equal("next", this.Control<TextBox>("nameText").Text);
		// A property with a ref attribute opens beanPage, one with a value attribute opens
		// stringPage, and one holding a list opens listPage.
		Assert.Equal(this.Control<TabPage>("beanPage"), this.Control<TabControl>("propsTabControl").SelectedTab);
		var reference = this.Control<ComboBox>("valueComboBox");
		Assert.Equal("b", reference.Text);
		Assert.Equal(new[] { "a", "b", "c", "d" }, reference.Items.Cast<string>().OrderBy(n => n));
		reference.Text = "c";
		// A detached child prints its namespace, so the expected string carries the Spring beans
		// xmlns.
		Assert.Equal("<property name=\"next\" ref=\"c\" xmlns=\"" + Fixture.Beans + "\" />", this.Properties()[0].ToString());

		this.SelectProperty(1);
		Assert.Equal(this.Control<TabPage>("stringPage"), this.Control<TabControl>("propsTabControl").SelectedTab);
		Assert.Equal("hello", this.Control<TextBox>("valueText").Text);
		this.Control<TextBox>("nameText").Text = "greeting";
		this.Control<TextBox>("valueText").Text = "bye";
		Assert.Equal("<property name=\"greeting\" value=\"bye\" xmlns=\"" + Fixture.Beans + "\" />", this.Properties()[1].ToString());
	}

	[Fact]
	public void EditAListOfBeanReferences()
	{
		this.Select("b");
		this.SelectProperty(0);
		Assert.Equal(this.Control<TabPage>("listPage"), this.Control<TabControl>("propsTabControl").SelectedTab);
		Assert.Equal("B.Type", this.Control<ComboBox>("listBeanComboBox").Text);
		Assert.Equal(new[] { "c", "d" }, this.Items("list"));
		// The beans offered for the list are those of its type.
		var entry = this.Control<ComboBox>("listStringComboBox");
		// Only beans of the list's value-type, B.Type, are offered, and "b" itself is among them.
		Assert.Equal(new[] { "b", "c", "d" }, entry.Items.Cast<string>().OrderBy(n => n));

		entry.Text = "b";
		this.Control<Button>("listAddButton").PerformClick();
		this.Control<ListBox>("list").SelectedItem = "c";
		this.Control<Button>("listRemoveButton").PerformClick();
		this.Control<ComboBox>("listBeanComboBox").Text = "A.Type";
		var list = this.Properties()[0].Elements().Single();
		Assert.Equal("A.Type", (string)list.Attribute("value-type"));
		// Adding "b" appends it after the remaining "d". Changing the class box rewrites
		// value-type on the list.
		Assert.Equal(new[] { "d", "b" }, list.Elements().Select(r => (string)r.Attribute("bean")));
	}

	[Fact]
	public void AddAndRemoveProperties()
	{
		this.Select("a");
		this.SelectProperty(0);
		// This removes the selected first property, "next", and leaves "text".
		this.Control<Button>("removePropButton").PerformClick();
		Assert.Equal(new[] { "text" }, this.Properties().Select(p => (string)p.Attribute("name")));

		// The new property is appended and becomes the one the name and value boxes edit.
		this.Control<Button>("addPropButton").PerformClick();
		this.Control<TextBox>("nameText").Text = "added";
		this.Control<TextBox>("valueText").Text = "1";
		Assert.Equal(new[] { "text", "added" }, this.Properties().Select(p => (string)p.Attribute("name")));
		Assert.Equal("1", (string)this.Properties()[1].Attribute("value"));
	}

	[Fact]
	public void SaveARenamedBeanAndTheBeansThatUseIt()
	{
		this.Select("b");
		this.SelectProperty(0);
		this.Control<TextBox>("beanIdTextBox").Text = "b2";
		// The box is enabled and, by default, ticked. Saving with it ticked also rewrites the refs
		// of the beans that use the renamed one.
		Assert.True(this.Control<CheckBox>("rawNonSpringCheckBox").Enabled);
		this.Control<Button>("saveButton").PerformClick();

		Assert.Null(this.Stored("b"));
		// The renamed bean keeps its list. "b" is gone, and "a" now refers to "b2".
		Assert.Equal(new[] { "c", "d" }, this.Stored("b2").Descendants().Where(e => e.Name.LocalName == "ref").Select(r => (string)r.Attribute("bean")));
		Assert.Equal("b2", (string)this.Stored("a").Elements().First().Attribute("ref"));
		Assert.False(this.Control<Button>("saveButton").Enabled);
		// The editor holds no bean that the reloaded index lacks, so Add still opens its dialog.
		bool opened = false;
		Fixture.OnModal(dialog => { opened = true; dialog.Close(); });
		this.Control<Button>("addButton").PerformClick();
		Assert.True(opened);
	}

	[Fact]
	public void ARenameWithTheBoxUntickedLeavesTheUsersAlone()
	{
		this.Select("b");
		this.SelectProperty(0);
		this.Control<TextBox>("beanIdTextBox").Text = "b2";
		// Unticked, the rename is saved but "a" keeps its old ref.
		this.Control<CheckBox>("rawNonSpringCheckBox").Checked = false;
		this.Control<Button>("saveButton").PerformClick();

		Assert.NotNull(this.Stored("b2"));
		Assert.Equal("b", (string)this.Stored("a").Elements().First().Attribute("ref"));
	}

	[Fact]
	public void AReadOnlyFileIsSavedOnlyAfterYes()
	{
		var file = new FileInfo(Path.Combine(this.directory, Fixture.BeanFile));
		// The flag is set before Reload so that the form reads the file as read-only.
		file.Attributes |= FileAttributes.ReadOnly;
		this.Control<Button>("reloadButton").PerformClick();
		this.Select("a");
		var text = this.Control<TextBox>("beanText");
		text.Text = text.Text.Replace("hello", "saved");

		// Answer only schedules the click. PerformClick blocks until the prompt closes, and the
		// prompt's modal loop lets the timer fire.
		Fixture.Answer("No");
		this.Control<Button>("saveButton").PerformClick();
		Assert.Equal("hello", (string)this.Stored("a").Elements().Last().Attribute("value"));
		// FileInfo caches attributes, so Refresh is needed before IsReadOnly is read again.
		file.Refresh();
		Assert.True(file.IsReadOnly);

		text.Text = text.Text.Replace("hello", "saved");
		Fixture.Answer("Yes");
		this.Control<Button>("saveButton").PerformClick();
		Assert.Equal("saved", (string)this.Stored("a").Elements().Last().Attribute("value"));
		file.Refresh();
		// After "Yes", the edit is written and the read-only flag is cleared.
		Assert.False(file.IsReadOnly);
	}

	[Fact]
	public void SwitchingBeansWithUnsavedEditsOffersToSave()
	{
		this.Select("a");
		var text = this.Control<TextBox>("beanText");
		text.Text = text.Text.Replace("hello", "saved");
		// The prompt appears while the selection moves to "b". "Yes" saves "a" first.
		Fixture.Answer("Yes");
		this.Select("b");
		Assert.Equal("saved", (string)this.Stored("a").Elements().Last().Attribute("value"));
	}

	[Fact]
	public void ReverseDropsTheEdits()
	{
		this.Select("a");
		var text = this.Control<TextBox>("beanText");
		string original = text.Text;
		text.Text = original.Replace("hello", "changed");
		this.Control<Button>("reverseButton").PerformClick();
		// Reverse restores the stored text, drops the "*" and disables Save.
		Assert.Equal(original, text.Text);
		Assert.Equal("a", this.Control<Label>("beanId").Text);
		Assert.False(this.Control<Button>("saveButton").Enabled);
	}

	[Fact]
	public void RemoveDeletesTheBeanAfterYes()
	{
		this.Select("c");
		Fixture.Answer("Yes");
		// "Yes" confirms the removal. The bean leaves both the file and the list, and with nothing
		// selected the flag boxes are disabled.
		this.Control<Button>("removeButton").PerformClick();
		Assert.Null(this.Stored("c"));
		Assert.Equal(new[] { "a", "b", "d" }, this.Items("bean_names"));
		Assert.False(this.Control<CheckBox>("isAbstractCheckBox").Enabled);
	}

	[Fact]
	public void AddInsertsABeanIntoTheChosenFile()
	{
		this.Select("a");
		string[] offered = null;
		Fixture.OnModal(dialog => {
			offered = Fixture.Get<ComboBox>(dialog, "comboBoxFilePath").Items.Cast<string>().ToArray();
			Fixture.Get<Button>(dialog, "buttonOK").PerformClick();
		});
		this.Control<Button>("addButton").PerformClick();

		// The dialog offers only the indexed bean file. OK appends a generated bean to it and
		// selects that bean.
		Assert.Equal(new[] { Fixture.BeanFile }, offered);
		var added = XElement.Load(Path.Combine(this.directory, Fixture.BeanFile)).Elements().Last();
		Assert.StartsWith("!anonymousobject", (string)added.Attribute("id"));
		Assert.Equal((string)added.Attribute("id"), this.Control<ListBox>("bean_names").SelectedItem);
	}

	[Fact]
	public void AddWritesANewFileOnceItsCreationIsTicked()
	{
		// OK must be disabled both while the path is empty and after a name is typed without
		// ticking creation.
		bool emptyDisabled = false, untickedDisabled = false;
		Fixture.OnModal(dialog => {
			var ok = Fixture.Get<Button>(dialog, "buttonOK");
			emptyDisabled = !ok.Enabled;
			Fixture.Get<ComboBox>(dialog, "comboBoxFilePath").Text = "fresh.txt";
			untickedDisabled = !ok.Enabled;
			Fixture.Get<CheckBox>(dialog, "checkBoxCreate").Checked = true;
			ok.PerformClick();
		});
		this.Control<Button>("addButton").PerformClick();

		Assert.True(emptyDisabled);
		Assert.True(untickedDisabled);
		// The typed name was "fresh.txt", but the file is expected as "fresh.xml". Its root is
		// "beans" in the Spring namespace and holds one generated bean.
		var beans = XElement.Load(Path.Combine(this.directory, "fresh.xml"));
		Assert.Equal(XName.Get("beans", Fixture.Beans), beans.Name);
		Assert.StartsWith("!anonymousobject", (string)beans.Elements(XName.Get("bean", Fixture.Beans)).Single().Attribute("id"));
	}
}
