// Stands in for SocketIO for Unity: the game names the SocketIO namespace in a using directive and
// calls nothing in it; this class only keeps the namespace in the assembly.
namespace SocketIO
{
	internal static class NamespaceHolder { }
}
