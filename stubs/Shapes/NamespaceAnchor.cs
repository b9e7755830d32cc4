// Stand-in for the vector shape drawing library: src/ imports Shapes and uses none of its types, so the namespace holds only this internal anchor.
namespace Shapes
{
	internal static class NamespaceAnchor
	{
	}
}
