// Stand-in: the code hides these strings from a reader, and they stay hidden. No string is decoded
// here; every id gets a placeholder that names it. The placeholder is a valid file name, search
// pattern and XML attribute name, and it ends in the bean files' extension, so that a file whose
// name is the placeholder is indexed and can be chosen again in FileNameDialog.
internal static class StringDecoder
{
	internal static string DecodeString(int id)
	{
		return "S" + id + Program.AppFileExtensionName;
	}
}
