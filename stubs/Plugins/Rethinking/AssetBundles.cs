// Stands in for the Rethinking.AssetBundles plugin: the game names the namespace in a using
// directive and calls nothing in it; this class only keeps the namespace in the assembly.
namespace Rethinking.AssetBundles
{
	internal static class NamespaceHolder { }
}
