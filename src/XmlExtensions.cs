using System.Linq;
using System.Xml.Linq;

static class XmlExtensions
{
	public static bool ToBool(this string self)
	{
		// Any text XmlConvert rejects, null included, yields false.
		return self.ToBoolOrDefault(false);
	}

	public static bool ToBoolOrDefault(this string self, bool defaultValue)
	{
		try
		{
			// Accepts only the XML Schema forms "true", "false", "1" and "0", with surrounding
			// whitespace allowed.
			return System.Xml.XmlConvert.ToBoolean(self);
		}
		catch
		{
			return defaultValue;
		}
	}

	public static XElement ClearNamespaces(this XElement elm)
	{
		XNamespace ns = XNamespace.None;
		elm.Name = ns.GetName(elm.Name.LocalName);
		// Attributes are copied to a list first because renaming an attribute in place is not
		// possible and removing while enumerating would fail. Namespace declarations are dropped
		// with the namespaces.
		var attrs = elm.Attributes().Where(attr => !attr.IsNamespaceDeclaration).ToList();
		elm.Attributes().Remove();
		foreach (var attr in attrs)
		{
			elm.Add(new XAttribute(ns.GetName(attr.Name.LocalName), attr.Value));
		}
		// Recurses over a snapshot of child elements.
		var elms = elm.Elements().ToList();
		foreach (var subelm in elms)
		{
			ClearNamespaces(subelm);
		}
		return elm;
	}
}
