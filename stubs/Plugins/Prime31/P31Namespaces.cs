// Stands in for Prime31's P31RestKit and P31 namespaces: the game names them in using directives
// and calls nothing in them; these classes only keep the namespaces in the assembly.
namespace P31RestKit
{
	internal static class NamespaceHolder { }
}

namespace P31
{
	internal static class NamespaceHolder { }
}
