/// <summary>
/// The parameter names that the constructors report in ArgumentNullException.
/// </summary>
internal static class resources
{
	internal const string _22124_remoteAddress_null = "remoteAddress";
	internal const string _22123_currentVersion_null = "currentVersion";
	internal const string _21820_paths_null = "paths";
}
