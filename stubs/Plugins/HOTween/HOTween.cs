// Stands in for HOTween: the game names the Holoville.HOTween namespaces in using directives and
// tweens nothing with them; these classes only keep the namespaces in the assembly.
namespace Holoville.HOTween
{
	internal static class NamespaceHolder { }
}

namespace Holoville.HOTween.Plugins
{
	internal static class NamespaceHolder { }
}
