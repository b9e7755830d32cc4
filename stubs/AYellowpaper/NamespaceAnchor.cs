// Stand-in for the serialized collections library: src/ imports AYellowpaper and uses none of its types, so the namespace holds only this internal anchor.
namespace AYellowpaper
{
	internal static class NamespaceAnchor
	{
	}
}
