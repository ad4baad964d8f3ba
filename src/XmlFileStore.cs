using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

/// <summary>
/// Represents a container for ObjectNode instances contained in an XML file.
/// </summary>
internal sealed class XmlFileStore
{
	/// <summary>A dictionary that is composed of nodes, keyed by their key attribute.</summary>
	private readonly Dictionary<string, ObjectNode> elements = new Dictionary<string, ObjectNode>();
	/// <summary>The file referenced by this container.</summary>
	private FileInfo containerFile;
	/// <summary>An XElement that contains the entire contents of an XML file (loaded from containerFile).</summary>
	private XElement containerElement;
	
	/// <summary>
	/// Constructs a new XmlFileStore instance using the specified FileInfo instance.
	/// </summary>
	/// <param name="fileDataSource">The file data source.</param>
	/// <exception cref="System.ArgumentException">The specified data source file does not exist.</exception>
	internal XmlFileStore(FileInfo fileDataSource)
	{
		// Check that the file exists.
		if (!fileDataSource.Exists) {
			// XElement.Load would also fail on a missing file, but this check makes the
			// constructor report it as ArgumentException.
			throw new ArgumentException(StringDecoder.DecodeString(-1075910528));
		}
		
		// Set the file specified as the reference for this container.
		containerFile = fileDataSource;
		
		// Load the specified XML file (the entire thing).
		containerElement = XElement.Load(fileDataSource.FullName, LoadOptions.PreserveWhitespace);
		
		// Create a node for every one of this XML document's elements.
		foreach (XElement elementXml in containerElement.Elements()) {
			// Convert the XElement instance to an ObjectNode instance.
			ObjectNode elementData = ObjectNode.FromElement(elementXml);
			// Check if the node is a bean; other top-level elements give no node and are skipped.
			if (elementData != null && elementData.GetKind() == ArgumentKind.Object) {
				// Get the node's key attribute, or a generated unique name.
				string elementId = elementData.GetAttribute(StringDecoder.DecodeString(-1075911076)) ?? FileIndex.CreateUniqueName();
				// Add it in the elements dictionary.
				elements[elementId] = elementData;
			}
		}
	}
	
	/// <summary>
	/// Gets a string denoting the name of the file wrapped by this XmlFileStore instance.
	/// </summary>
	internal string GetFileName()
	{
		// Return the name of the file.
		return containerFile.Name;
	}
	
	/// <summary>
	/// Gets the namespace that this XmlFileStore belongs to.
	/// </summary>
	internal XNamespace GetNamespace()
	{
		// The namespace comes from the root element, so new elements passed to Add should use it
		// to match the existing entries.
		return containerElement.Name.Namespace;
	}
	
	/// <summary>
	/// Gets an IEnumerable of strings that denotes the keys of the nodes
	/// contained in this instance.
	/// </summary>
	internal IEnumerable<string> GetElementNames()
	{
		// Enumerate every key in the elements dictionary.
		foreach (string elementName in elements.Keys) {
			// Nodes without a key attribute were stored under generated names, so some keys here
			// may not appear in the file.
			yield return elementName;
		}
	}
	
	/// <summary>
	/// Gets an IEnumerable of strings that denotes the class names of the nodes
	/// contained in this instance that have a class.
	/// </summary>
	internal IEnumerable<string> GetClassNames()
	{
		// Find all nodes that have a class, return those class names.
		return elements.Values.Where(el => el.GetTypeName() != null).Select(el => el.GetTypeName());
	}
	
	/// <summary>
	/// Gets the node that lies at the specified key within the file.
	/// </summary>
	/// <param name="elementName">The key of the node to return.</param>
	/// <returns>The node stored at the specified key, or null.</returns>
	internal ObjectNode GetElement(string elementName)
	{
		// The node that lies at the specified key.
		ObjectNode foundElement;
		// Try to get the desired node; place the result in foundElement.
		elements.TryGetValue(elementName, out foundElement);
		// Return the node.
		return foundElement;
	}
	
	/// <summary>
	/// Saves the XML document represented by this container.
	/// </summary>
	/// <remarks>
	/// This method respects the read-only flag of the file.
	/// </remarks>
	internal void Save()
	{
		// Check if the container file is read-only.
		if ((containerFile.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
			// Ask whether to make it writeable.
			Form parentForm = Program.MainForm;
			// Answering No leaves both the file and its read-only flag unchanged, and the
			// in-memory edits stay unsaved. Yes clears the flag permanently before writing.
			if (MessageBox.Show(parentForm, containerFile.FullName + StringDecoder.DecodeString(-1075910482), StringDecoder.DecodeString(-1075910402), MessageBoxButtons.YesNo) == DialogResult.No) {
				// Abort writing.
				return;
			}
			// Make it writeable.
			containerFile.Attributes &= ~FileAttributes.ReadOnly;
		}
		// Save the container.
		containerElement.Save(containerFile.FullName, SaveOptions.None);
	}
	
	/// <summary>
	/// Removes the node stored at the specified key from the document.
	/// </summary>
	/// <param name="elementName">The key of the node to remove.</param>
	internal void Remove(string elementName)
	{
		// This removes the node from the document and its key from the dictionary. A missing key
		// throws KeyNotFoundException.
		elements[elementName].Remove();
		elements.Remove(elementName);
	}
	
	/// <summary>
	/// Adds an element to this container and saves it.
	/// </summary>
	/// <param name="newElement">The new element to add.</param>
	internal void Add(XElement newElement)
	{
		// Add the element to the container element.
		containerElement.Add(newElement);
		// Index a bean as the constructor does, under its key attribute or a generated unique name.
		ObjectNode newNode = ObjectNode.FromElement(newElement);
		if (newNode != null && newNode.GetKind() == ArgumentKind.Object)
			elements[newNode.GetAttribute(StringDecoder.DecodeString(-1075911076)) ?? FileIndex.CreateUniqueName()] = newNode;
		// Save the container.
		Save();
	}
}
