// Stand-ins that give the engine's animation namespaces (imported by src/) their names: the smallest engine type of each.
namespace UnityEngine.Animations
{
	[System.Flags]
	public enum Axis
	{
		None = 0,
		X = 1,
		Y = 2,
		Z = 4
	}
}

namespace UnityEngine.Playables
{
	public enum PlayState
	{
		Paused = 0,
		Playing = 1
	}
}
