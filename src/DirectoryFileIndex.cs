using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Represents a wrapper around a DirectoryInfo that keeps track of the
/// enabled status of its child files (represented as strings).
/// </summary>
internal sealed class DirectoryFileIndex
{
	/// <summary>The DirectoryInfo that this instance wraps around.</summary>
	private DirectoryInfo directory;
	/// <summary>
	/// A dictionary representing the matching files in this directory, with a boolean
	/// value that stores their enabled status.
	/// </summary>
	private readonly Dictionary<string, bool> fileStatus = new Dictionary<string, bool>();
	
	/// <summary>
	/// Constructs a new DirectoryFileIndex instance that wraps around a DirectoryInfo instance.
	/// </summary>
	/// <param name="directory">The DirectoryInfo instance to wrap around.</param>
	/// <exception cref="System.ArgumentException">The specified directory does not exist.</exception>
	internal DirectoryFileIndex(DirectoryInfo directory)
	{
		// Check to see if the directory exists.
		this.directory = directory;
		// Fails fast so that no index is ever built for a missing folder; the DirectoryInfo is
		// assigned before this check, but the instance is lost once the constructor throws.
		if (!directory.Exists) {
			throw new ArgumentException(StringDecoder.DecodeString(-1075910431));
		}
		
		// Get each matching file in the specified directory.
		FileInfo[] files = directory.GetFiles(StringDecoder.DecodeString(-1075910654));
		// Fill the fileStatus dictionary with the names of the directory's matching files.
		foreach (string fileName in files.Select(fI => fI.Name)) {
			// Every matching file starts out enabled. The indexer assignment makes a repeated name
			// overwrite instead of throwing. Only files present at construction are tracked; later
			// additions to the folder are not seen.
			fileStatus[fileName] = true;
		}
	}
	
	/// <summary>
	/// Constructs a new DirectoryFileIndex instance that wraps around the directory whose
	/// path is specified.
	/// </summary>
	/// <param name="path">The path of the directory to use.</param>
	/// <exception cref="System.ArgumentException">The specified directory does not exist.</exception>
	internal DirectoryFileIndex(string path) : this(new DirectoryInfo(path))
	{
	}
	
	/// <summary>
	/// Gets an IEnumerable of strings denoting the names of all tracked files
	/// in this directory, including the file extension.
	/// </summary>
	internal IEnumerable<string> EnumerateNames()
	{
		// Get all the keys in the fileStatus dictionary.
		foreach (string fileName in fileStatus.Keys) {
			// The iterator reads the live dictionary, so calling SetEnabled with a new value while
			// this enumeration is in progress makes the next step throw.
			yield return fileName;
		}
	}
	
	/// <summary>
	/// Gets an IEnumerable of strings denoting the names of all enabled files
	/// in this directory, including the file extension.
	/// </summary>
	internal IEnumerable<string> EnumerateEnabledNames()
	{
		// Filtering runs lazily on each enumeration, so callers always see the current enabled
		// flags rather than a snapshot.
		foreach (string selectedFile in fileStatus.Where(fS => fS.Value).Select(fS => fS.Key)) {
			yield return selectedFile;
		}
	}
	
	/// <summary>
	/// Gets an IEnumerable of FileInfo instances that represent all enabled files
	/// in this directory.
	/// </summary>
	internal IEnumerable<FileInfo> GetFiles()
	{
		// Convert the relative filenames of the enabled files to FileInfo.
		return EnumerateEnabledNames().Select(fileName => new FileInfo(Path.Combine(directory.FullName, fileName)));
	}
	
	/// <summary>
	/// Gets a value indicating if the specified file is enabled.
	/// </summary>
	/// <param name="fileName">The name of the file whose status is to be checked.</param>
	/// <returns>True if the specified file is enabled and false otherwise.</returns>
	internal bool IsEnabled(string fileName)
	{
		// An untracked name throws KeyNotFoundException here, unlike SetEnabled, which throws
		// ArgumentException for the same case.
		return fileStatus[fileName];
	}
	
	/// <summary>
	/// Sets the status of the specified file as enabled or disabled.
	/// </summary>
	/// <param name="fileName">The name of the file whose status is to be changed.</param>
	/// <param name="newStatus">The new status of the specified file.</param>
	/// <exception cref="System.ArgumentException">The specified file does not exist in this directory.</exception>
	internal void SetEnabled(string fileName, bool newStatus)
	{
		// Only names found at construction can be toggled; this check keeps the index from gaining
		// entries for files it never scanned.
		if (!fileStatus.ContainsKey(fileName)) {
			throw new ArgumentException(StringDecoder.DecodeString(-1075910594));
		}
		// Setting the same status twice is harmless; the flag is simply overwritten.
		fileStatus[fileName] = newStatus;
	}
}
