/*
 * Checks the model without any window. ObjectNode is tested on parsed XML: which references it
 * collects, in which order, which ones a rename reaches, which elements become nodes, and how
 * namespaces are cleared. FileIndex is built over a fresh directory of beans and queried both
 * ways.
 */
using System.Linq;
using System.Xml.Linq;
using Xunit;

public class ObjectNodeTests
{
	/// <summary>
	/// The shared element is never changed. Tests copy it with new XElement, because
	/// RenameReferences writes into the element it wraps.
	/// </summary>
	static readonly XElement bean = XElement.Parse(
		"<bean id='x' class='X'>" +
			"<property name='one' ref='a' />" +
			"<property name='many'><list value-type='T'><ref bean='b' /><ref bean='a' /></list><list><ref bean='a' /></list></property>" +
			"<constructor-arg ref='a' />" +
		"</bean>");

	[Fact]
	public void ReferencesAreCollectedFromPropertiesAndAllTheirLists()
	{
		var node = ObjectNode.FromElement(new XElement(bean));
		// The order is "one", then the first list ("b", "a"), then the second list ("a"). The
		// constructor-arg ref is not collected.
		Assert.Equal(new[] { "a", "b", "a", "a" }, node.CollectReferences());
		Assert.Equal("x", node.GetName());
		Assert.Equal("X", node.GetTypeName());
		Assert.Equal("T", node.GetProperties().Last().GetListValueType());
		Assert.Null(node.GetProperties().First().GetListValueType());
	}

	[Fact]
	public void RenamingReachesRefsAndTheFirstListOnly()
	{
		var element = new XElement(bean);
		var node = ObjectNode.FromElement(element);
		// Only the property ref and the first list change. The second list and the constructor-arg
		// keep "a". A name with no match returns false.
		Assert.True(node.RenameReferences("a", "z"));
		Assert.Equal(new[] { "z", "b", "z", "a" }, node.CollectReferences());
		Assert.Equal("a", (string)element.Element("constructor-arg").Attribute("ref"));
		Assert.False(node.RenameReferences("missing", "z"));
	}

	[Fact]
	public void OnlyBeansPropertiesListsAndRefsAreNodes()
	{
		// The test expects a capitalised "Bean" to give Object and "property" to give
		// ConstructorArg. Any other element gives null.
		Assert.Equal(ArgumentKind.Object, ObjectNode.FromElement(XElement.Parse("<Bean />")).GetKind());
		Assert.Equal(ArgumentKind.ConstructorArg, ObjectNode.FromElement(XElement.Parse("<property />")).GetKind());
		Assert.Null(ObjectNode.FromElement(XElement.Parse("<description />")));
	}

	[Fact]
	public void ClearingNamespacesDropsTheirDeclarations()
	{
		// Both the default and the prefixed namespace are removed; the attribute keeps only its
		// local name.
		var element = XElement.Parse("<beans xmlns='urn:b' xmlns:p='urn:p'><bean p:x='1' /></beans>").ClearNamespaces();
		Assert.Equal("<beans><bean x=\"1\" /></beans>", element.ToString(SaveOptions.DisableFormatting));
	}
}

public class FileIndexTests
{
	static FileIndex Index(params string[] beans)
	{
		// With no arguments, Fixture.Directory writes the default beans.
		return new FileIndex(new DirectoryFileIndex(Fixture.Directory(beans)));
	}

	[Fact]
	public void UsersAndReferencesAreMappedBothWays()
	{
		var index = Index();
		// Users come from incoming refs and references from outgoing ones. Unknown ids give empty
		// results, not null.
		Assert.Equal(new[] { "a" }, index.GetUsers("b"));
		Assert.Equal(new[] { "d" }, index.GetUsers("a"));
		Assert.Equal(new[] { "c", "d" }, index.GetReferences("b"));
		Assert.Empty(index.GetUsers("unknown"));
		Assert.Empty(index.GetReferences("unknown"));
	}

	[Fact]
	public void ClassesOfferedAndBeansOfAClassComeFromTheClassAttribute()
	{
		var index = Index();
		// The index gives no order, so the results are sorted before comparing.
		Assert.Equal(new[] { "A.Type", "B.Type" }, index.GetDistinctClassNames().OrderBy(n => n));
		Assert.Equal(new[] { "b", "c", "d" }, index.FindIdsOfClass("B.Type").OrderBy(n => n));
	}

	[Fact]
	public void ARemovedBeanLeavesTheIndex()
	{
		var index = Index();
		// Removing "b" also drops its outgoing refs, so "c" is left with no users.
		index.RemoveObject("b");
		Assert.Equal(new[] { "a", "c", "d" }, index.GetNames().OrderBy(n => n));
		Assert.Equal(new[] { "c", "d" }, index.FindIdsOfClass("B.Type").OrderBy(n => n));
		Assert.Empty(index.GetReferences("b"));
		Assert.Empty(index.GetUsers("c"));
	}

	[Fact]
	public void OtherTopLevelElementsAreSkipped()
	{
		// Only bean elements are indexed; description, import and alias are skipped.
		var index = Index("<description>beans</description>", "<import resource='other.xml' />", "<alias name='x' alias='y' />", Fixture.Bean("x", "", ""));
		Assert.Equal(new[] { "x" }, index.GetNames());
	}
}
