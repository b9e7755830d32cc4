// Stand-in for the input library's on-screen component controls: src/ imports the namespace and uses none of its types.
namespace Rewired.ComponentControls
{
	internal static class NamespaceAnchor
	{
	}
}
