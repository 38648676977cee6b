// Stands in for JsonFx: the game names the JsonFx.Json namespace in a using directive and calls
// nothing in it; this class only keeps the namespace in the assembly.
namespace JsonFx.Json
{
	internal static class NamespaceHolder { }
}
