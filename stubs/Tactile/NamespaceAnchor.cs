// Stand-in for the Tactile library: src/ imports Tactile and uses none of its types, so the namespace holds only this internal anchor.
namespace Tactile
{
	internal static class NamespaceAnchor
	{
	}
}
