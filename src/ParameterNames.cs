/// <summary>
/// The parameter names that the constructors report in ArgumentNullException.
/// </summary>
internal static class ParameterNames
{
	internal const string RemoteAddress = "remoteAddress";
	internal const string CurrentVersion = "currentVersion";
	internal const string Paths = "paths";
}
