using System;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.IO;

	/// <summary>
	/// An object that encapsulates all of the Spring.NET XML object definition files that are kept on the disk
	/// and the utility methods around updating them. 
	/// </summary>
	internal sealed class FileIndex
	{
		//**********************FIELDS********************
		static uint counter = 0;
		
		private readonly List<XmlFileStore> xmlDocuments = new List<XmlFileStore>();
		private readonly Dictionary<string, XmlFileStore> idToXMLDocument = new Dictionary<string, XmlFileStore>();
		private readonly Dictionary<string, HashSet<string>> idToUsers = new Dictionary<string, HashSet<string>>();
		
		
		//***********CONSTRUCTOR**********
		
		/// <summary>
		/// Indexes all objects in the files of the given directory.
		/// </summary>
		/// <param name="directory">The directory providing the files</param>
		internal FileIndex(DirectoryFileIndex directory)
		{
			// Resetting the static counter means each new index starts numbering anonymous names
			// at zero again. Names made for an earlier index can repeat.
			counter = 0;
			foreach (FileInfo file in directory.GetFiles())
			{
				XmlFileStore newxmlfile = new XmlFileStore(file);
				xmlDocuments.Add(newxmlfile);
				foreach (string id in newxmlfile.GetElementNames())
				{
					// A duplicate id in a later file overwrites the earlier entry, so the last
					// file read wins.
					idToXMLDocument[id] = newxmlfile;
					
					//get all references of the object and map them to the object
					foreach (string localref in newxmlfile.GetElement(id).CollectReferences())
					{
						// Null refs are skipped because a null key would throw in the dictionary.
						if (localref != null)
						{
							if (!idToUsers.ContainsKey(localref)) 
								idToUsers[localref] = new HashSet<string>();
							// The map is reversed here, from a referenced id to the ids that use
							// it. For example, if "a" refers to "b", then "b" maps to {"a"}.
							idToUsers[localref].Add(id);
						}
					}
				}
			}
		}
		
		
		//***********STATIC FUNCTIONS**********
		
		/// <summary>
		/// Creates an Anonymous value based off the provided counter.
		/// </summary>
		internal static string CreateUniqueName()
		{
			// Each call takes the current number and then increments it. For example, the first
			// call after a reset gives "!anonymousobject0anonymous!".
			return "!anonymousobject" + counter++ + "anonymous!";
		}
		
		
		//***********INSTANCE FUNCTIONS**********
		
		/// <summary>
		/// Gets the file names of all loaded XML files.
		/// </summary>
		/// <returns>The file names</returns>
		internal IEnumerable<string> GetFileNames()
		{
			return (from xmldoc in xmlDocuments select xmldoc.GetFileName());
		}
		
		/// <summary>
		/// Gets an XmlFileStore from the given objectId.
		/// </summary>
		/// <returns>The XmlFileStore containing the object id.</returns>
		internal XmlFileStore GetFile(string objectId)
		{
			// An unknown id throws KeyNotFoundException. This applies to GetFileName, GetNode,
			// SetFileContent and RemoveObject too.
			return idToXMLDocument[objectId];
		}
		
		/// <summary>
		/// Gets the distinct class names of all files that hold objects.
		/// </summary>
		/// <returns>The distinct values</returns>
		internal IEnumerable<string> GetDistinctClassNames()
		{
			// A file holding several objects shows up once per object, so Distinct removes the
			// repeated contents.
			return idToXMLDocument.Values.SelectMany(xmldoc => xmldoc.GetClassNames()).Distinct();
		}
		
		/// <summary>
		/// Gets the filename of the XmlFile the given id is located in.
		/// </summary>
		/// <param name="objectId">The id to search for</param>
		/// <returns>The filename</returns>
		internal string GetFileName(string objectId)
		{
			return idToXMLDocument[objectId].GetFileName();
		}
		
		/// <summary>
		/// Gets a list of all object IDs
		/// </summary>
		/// <returns>The list of all IDs of objects.</returns>
		internal IEnumerable<string> GetNames()
		{
			return idToXMLDocument.Keys;
		}
		
		
		/// <summary>
		/// Gets the ObjectNode associated with this object id
		/// </summary>
		/// <param name="objectId">The id</param>
		/// <returns>The ObjectNode</returns>
		internal ObjectNode GetNode(string objectId)
		{
			return idToXMLDocument[objectId].GetElement(objectId);
		}
		
		/// <summary>
		/// Returns a list of all object ids that use the provided object name
		/// </summary>
		/// <param name="idname">The unique id name</param>
		/// <returns>A list of all Names</returns>
		internal IEnumerable<string> GetUsers(string idname)
		{
			// The set is returned directly, not a copy, so callers see later changes to it.
			if (idToUsers.ContainsKey(idname))
				return idToUsers[idname];
			else
				return new List<string>();
		}
		
		/// <summary>
		/// Returns a list of all names that the provided object name uses
		/// </summary>
		/// <param name="idname">The unique id name</param>
		/// <returns>A list of all Names</returns>
		internal IEnumerable<string> GetReferences(string idname)
		{
			if (idToXMLDocument.ContainsKey(idname))
				return idToXMLDocument[idname].GetElement(idname).CollectReferences();
			else
				return new List<string>();
		}
		
		/// <summary>
		/// Replaces an XML element with the new text and saves its file.
		/// </summary>
		/// <param name="oldId">The XML element to change</param>
		/// <param name="newText">The new value to change the object  to</param>
		internal void SetFileContent(string oldId, string newText)
		{
			// The index and the reference map are not updated after a replace. If the new XML
			// changes the id, oldId still maps to this file.
			idToXMLDocument[oldId].GetElement(oldId).ReplaceXml(newText);
			idToXMLDocument[oldId].Save();
		}
		
		/// <summary>
		/// Deletes the given object element and saves its file.
		/// </summary>
		/// <param name="id">The id to delete</param>
		internal void RemoveObject(string id)
		{
			// The id leaves the index and the sets of users, so later lookups no longer find it.
			idToXMLDocument[id].Remove(id);
			idToXMLDocument[id].Save();
			idToXMLDocument.Remove(id);
			foreach (HashSet<string> users in idToUsers.Values)
				users.Remove(id);
		}
		
		/// <summary>
		/// Gets the ids of all objects whose class name equals the given name.
		/// </summary>
		/// <param name="className">The class name to search for</param>
		/// <returns>The matching ids</returns>
		internal IEnumerable<string> FindIdsOfClass(string className)
		{
			// An object without a class is compared as an empty string, so the comparison never hits
			// null.
			return GetNames().Where(id => (GetNode(id).GetTypeName() ?? "") == className);
		}
		
		/// <summary>
		/// Adds the given element to the file with the given name, if it is loaded.
		/// </summary>
		/// <param name="element">The element to add</param>
		/// <param name="fileName">The file name</param>
		internal void InsertElement(XElement element, string fileName)
		{
			// The file name is compared ignoring case. An unmatched name silently adds nothing,
			// and nothing is saved here.
			XmlFileStore file = xmlDocuments.FirstOrDefault(xmldoc => String.Compare(xmldoc.GetFileName(), fileName, true) == 0);
			if (file != null)
				file.Add(element);
		}
			
	}
