// Stand-in for the library's public enums and delegates: ease types, loop and path kinds, callbacks.
namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce,
		Flash,
		InFlash,
		OutFlash,
		InOutFlash,
		// Out-sine to the midpoint, then in-sine to the end.
		OutInSine,
		INTERNAL_Custom
	}

	public enum LoopType
	{
		Restart,
		Yoyo,
		Incremental
	}

	public enum RotateMode
	{
		// Shortest way on each axis.
		Fast,
		// Literally from the current euler angles to the given ones, so it may turn past 360.
		FastBeyond360,
		// Adds the given euler angles in the target's local axes.
		LocalAxisAdd
	}

	public enum PathType
	{
		Linear,
		CatmullRom
	}

	public enum PathMode
	{
		Ignore,
		Full3D,
		Sidescroller2D
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();

	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Core.Enums
{
	public enum UpdateNotice
	{
		None,
		RewindStep
	}
}

namespace DG.Tweening.Plugins.Options
{
	public struct NoOptions
	{
	}

	public struct VectorOptions
	{
		// Rounds every component to a whole number.
		public bool snapping;
	}

	public struct PathOptions
	{
		public PathType pathType;
		public PathMode mode;
		public bool isClosedPath;
	}
}
