/// <summary>
/// The states of a version check made by UpdateChecker.
/// </summary>
internal enum TrialState
{
	/// <summary>No check has been made yet.</summary>
	Unknown,
	/// <summary>A check is running.</summary>
	Checking,
	/// <summary>The server names a newer version than this one.</summary>
	Newer,
	/// <summary>This version is the latest one.</summary>
	Same,
	/// <summary>The check failed.</summary>
	Error,
	/// <summary>This version is no longer supported.</summary>
	Outdated
}
