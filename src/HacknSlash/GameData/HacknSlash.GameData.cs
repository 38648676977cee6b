// BuyButton.cs names this namespace of the game's own in a using directive and uses nothing in it.
namespace HacknSlash.GameData
{
	internal static class NamespaceHolder
	{
	}
}
