using System;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic; 

	/// <summary>
	/// An object that encapsulates an element in a Spring.NET XML Object Definitions file.  
	/// Objects may contain references to other objects related to it.
	/// </summary>
	internal sealed class ObjectNode
	{


		// ************** FIELDS **************
		private static readonly Dictionary<ArgumentKind, string> objectMapping = 
				new Dictionary<ArgumentKind, string>(){
					{ArgumentKind.Object, "bean"},
					{ArgumentKind.List, "list"},
					{ArgumentKind.Ref, "ref"},
					{ArgumentKind.ConstructorArg, "property"}
				};
				
		
		private XElement xElement;
		private ArgumentKind objType;
		
		
		// ************** CONSTRUCTOR **************
		
		/// <summary>
		/// Creates a new ObjectNode from the given XElement
		/// </summary>
		/// <param name="_type">The kind of this node</param>
		/// <param name="_xe">The XElement it encapsulates</param>
		internal ObjectNode(ArgumentKind _type, XElement _xe)
		{ 
			// The kind is set before validation, but on a mismatch the constructor throws and the
			// node is never returned.
			SetKind(_type);
			if(!MatchesKind(_xe,_type))
				throw new ArgumentException("XElement is not of type " +_type);
			xElement = _xe;
		}
		

		// ************** STATIC METHODS **************
	
		/// <summary>
		/// Checks to see if the given XElement is of the given kind.
		/// </summary>
		/// <param name="xe">The XElement to check</param>
		/// <param name="type">The kind</param>
		/// <returns>true if it is of the kind, false otherwise</returns>
		internal static bool MatchesKind(XElement xe, ArgumentKind type)
	    {
		    // The name match ignores case, so "Bean" and "BEAN" match as well. An ArgumentKind
		    // missing from objectMapping throws KeyNotFoundException.
		    return (0 == String.Compare(xe.Name.LocalName, objectMapping[type], true));
		}
		
		
		/// <summary>
		/// Creates an ObjectNode from an XElement if possible, or returns null if the given XElement isn't
		/// a Spring.NET object kind.
		/// </summary>
		/// <param name="xe">The XElement</param>
		/// <returns>The node, or null if it's not a valid Spring.NET object</returns>
		internal static ObjectNode FromElement(XElement xe)
	    {
			//pattern match to make sure it's an element
			IEnumerable<ArgumentKind> objectTypes = objectMapping.Keys.Where(t => MatchesKind(xe,t));

			//if it's not in the list of valid object kinds, return null (e.g., ObjectNode not created)
			if (objectTypes.Count() == 0) return null;

			//return ObjectNode
		    return new ObjectNode(objectTypes.First(), xe);
		}
		
		
		// ************** INTERNAL METHODS **************
		
		/// <summary>
		/// Returns the kind of this ObjectNode
		/// </summary>
		/// <returns>The kind</returns>
		internal ArgumentKind GetKind()
		{
			return objType;
		}
		
		
		/// <summary>
		/// Sets the kind of this ObjectNode
		/// </summary>
		/// <param name="type">The kind</param>
		private void SetKind(ArgumentKind type)
		{
			objType = type;
		}
		        
		
		/// <summary>
		/// Gets all references to other objects from the point of reference of this object
		/// </summary>
		/// <returns>A List of all object ids that this or child Object references.</returns>
		internal IEnumerable<string> CollectReferences()
		{
			List<string> ids = new List<string>();
			
			//if this refers to another object, add it
			if (GetAttribute("ref") != null) ids.Add(GetAttribute("ref"));
			
			// A ref attribute on the node itself was added above, whatever its kind.
			if (GetKind() == ArgumentKind.Object)
			{
				//if it's a bean, recurse through its properties
				foreach (ObjectNode child in GetProperties())
				{
					// Only properties are searched. Refs in other child elements of an
					// object are not collected.
					ids.AddRange(child.CollectReferences());
				}
			}
			
			else if (GetKind() == ArgumentKind.ConstructorArg)
			{
				//check through the lists
				foreach (ObjectNode list in GetChildren(ArgumentKind.List))
				{
					//check through the refs
					foreach (ObjectNode reference in list.GetChildren(ArgumentKind.Ref))
					{
						// In lists the target is held in a "bean" attribute, not "ref". Every
						// list is scanned here, unlike RenameReferences.
						if (reference.GetAttribute("bean") != null) ids.Add(reference.GetAttribute("bean"));
					}
				}
			}
			
			return ids;
		}
	
		//*******LOCAL PROPERTIES******
		//************GET************
		
		/// <summary>
		/// Get the object's ID if it is not anonymous
		/// </summary>
		/// <returns>The object id</returns>
		internal string GetName()
		{
			return GetAttribute("id");
		}
	    
		/// <summary>
		/// Gets the object's type class name
		/// </summary>
		/// <returns>The object's type class name</returns>
		internal string GetTypeName()
		{
			return GetAttribute("class");
		}
		
		/// <summary>
		/// Returns the XML of this element in the internal format.
		/// </summary>
		/// <returns>The formatted xml string</returns>
		internal string GetXml()
		{
			return FormatXml(GetElement().ToString());
		}
		
		
		/// <summary>
		/// Returns the value-type attribute of the list of a property that contains references.
		/// </summary>
		/// <returns>The value, an empty string if the list has none, or null if there are no references.</returns>
		internal string GetListValueType()
		{
			if (!HasRefs()) return null;

			// HasRefs has confirmed there is at least one list, so First cannot throw here.
			string valueType = GetChildren(ArgumentKind.List).First().GetAttribute("value-type");
			
			// An empty string tells a list with no value-type attribute apart from null, which means
			// there are no refs at all.
			return (valueType == null ? String.Empty : valueType);
		}
		
		/// <summary>
		/// Returns true if this node is a property containing a list.
		/// </summary>
		/// <returns>True or false</returns>
		internal bool HasList()
		{
			// Only properties can hold a list. Every other kind returns false, even if it
			// has list children.
			if (GetKind() != ArgumentKind.ConstructorArg) return false;
			return (GetChildren(ArgumentKind.List).Count() > 0);
		}
		
		/// <summary>
		/// Returns true if this node is a property referring to another object
		/// </summary>
		/// <returns>True or false</returns>
		internal bool HasRef()
		{
			if (GetKind() != ArgumentKind.ConstructorArg) return false;
			return (GetAttribute("ref") != null);
		}
		
		/// <summary>
		/// Returns true if this node is a property whose list contains refs to other objects
		/// </summary>
		/// <returns>True or false</returns>
		internal bool HasRefs()
		{
			if (!HasList()) return false;
			// Only the first list is inspected. Refs in later lists are ignored.
			return (GetChildren(ArgumentKind.List).First().GetChildren(ArgumentKind.Ref).Count() > 0);
		}

	    /// <summary>
	    /// Returns the XElement for this ObjectNode.  Does not return a copy.
	    /// </summary>
	    /// <returns>The XElement</returns>
	    internal XElement GetElement()
		{
			return xElement;
		}
		
		//************SET************  
	      
		/// <summary>
		/// Replaces the old element with a new one encapsulated by an XElement parsed by the given xmlDoc.
		/// </summary>
		/// <param name="newXml">The new xml string.</param>
		internal void ReplaceXml(string newXml)
		{
			try
			{
				// ReplaceWith swaps the element inside its parent document, but the xElement field
				// still points at the detached old element. Any id index built from this node has
				// to be rebuilt afterwards.
				xElement.ReplaceWith(XElement.Parse(FormatXml(newXml), LoadOptions.PreserveWhitespace));
				
			} catch
			{
				//couldn't parse, old is old
			}
		}
		
		/// <summary>
	    /// From an XML string, always formats it to the same format internally.
	    /// </summary>
	    /// <param name="xmlString">The xml string to parse and output to the new format</param>
	    /// <returns>The same string unchanged or in the same format with new indenting , whitespace removal, etc.</returns>
		internal static string FormatXml(string xmlString)
		{
			try
			{
				// Parsing twice re-indents the element the same way every time, so the same
				// content always gives the same text. If the parse fails, the input is returned
				// unchanged.
				return XElement.Parse(XElement.Parse(xmlString).ToString(), LoadOptions.PreserveWhitespace).ToString();
			} catch
			{
				//couldn't parse, old is old
				return xmlString;
			}
		}
		
		/// <summary>
		/// Checks to make sure the given XML string is an XML string.
		/// </summary>
		/// <param name="newXml">The XML to check</param>
		/// <returns>true if it was valid xml, false otherwise</returns>
		internal static bool IsValidXml(string newXml)
		{
			try
			{
				XElement.Parse(newXml);
				
				return true;
				
			} catch
			{
				//couldn't parse
				return false;
			}
		}
		
		/// <summary>
		/// Removes the XElement from the XmlDoc
		/// </summary>
		internal void Remove()
		{
			// The node is detached from its parent. Indexes that still hold this id are not
			// updated here.
			xElement.Remove();
		}
		
		//************UTILITY************
		
		//looks for children
	  	internal IEnumerable<ObjectNode> GetProperties()
		{
			return GetChildren(ArgumentKind.ConstructorArg);
		}
		
		/// <summary>
		/// Gets the children of the specified object kind.
		/// </summary>
		/// <returns>An IEnumerable of ObjectNode.</returns>
		internal IEnumerable<ObjectNode> GetChildren(ArgumentKind type)
		{
		    foreach(XElement xe in xElement.Elements().Where(x => MatchesKind(x,type)))
		    {
		    	// Each call wraps the elements in new ObjectNode instances, which share the
		    	// underlying XElement. Writes made through a child therefore change the document.
		    	yield return new ObjectNode(type, xe);
		    }
		}
		
		
		/// <summary>
		/// Returns the value of the requested attribute
		/// </summary>
		/// <param name="attrName">The attribute name</param>
		/// <returns>null or the attribute value</returns>
		internal string GetAttribute(string attrName)
		{
			if (GetElement().Attribute(attrName) == null) 
				return null;
			// Attribute is looked up twice. The null check above guarantees the second lookup
			// finds it.
			return GetElement().Attribute(attrName).Value;
		}
		
		
		/// <summary>
		/// Renames references to the given id to the new id.  Processes recursively.
		/// </summary>
		/// <param name="oldId">The id to search and replace</param>
		/// <param name="newId">The new id to replace</param>
		/// <returns>Whether it was found and replaced or not</returns>
		internal bool RenameReferences(string oldId, string newId)
		{
			bool found = false; //default not found
			
			if (HasRef()) //if refers to another object
			{
				if (GetAttribute("ref") == oldId)
				{
					// Only the attribute value changes. The element stays in place, so the index
					// of its owning object stays valid.
					xElement.Attribute("ref").Value = newId;
					found = true; 
				}
					
				
			}
			
			// Only the first list is searched, matching GetListValueType and HasRefs. Refs in a
			// second list of the same property are not renamed.
			if (HasRefs()) //only one list, makes it easier.
			{
				foreach (ObjectNode reference in GetChildren(ArgumentKind.List).First().GetChildren(ArgumentKind.Ref))
				{
					if (reference.GetAttribute("bean") == oldId)
					{
						reference.GetElement().Attribute("bean").Value = newId;
						found = true;
					}
				}
			}
			
			//recurse
			foreach(ObjectNode child in GetProperties())
				found = (child.RenameReferences(oldId, newId)) ? true : found;
			
			return found;
		}
		
	}
