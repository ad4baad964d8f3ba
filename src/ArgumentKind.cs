/// <summary>
/// The kinds of Spring XML elements that an ObjectNode can wrap. Each is mapped to its element
/// name in ObjectNode.
/// </summary>
internal enum ArgumentKind
{
	Object,
	List,
	Ref,
	ConstructorArg
}
