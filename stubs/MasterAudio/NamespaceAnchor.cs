// Stand-in for the audio manager library: src/ imports DarkTonic.MasterAudio and uses none of its types, so the namespace holds only this internal anchor.
namespace DarkTonic.MasterAudio
{
	internal static class NamespaceAnchor
	{
	}
}
