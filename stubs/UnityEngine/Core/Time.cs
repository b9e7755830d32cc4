// Stand-in for the engine's Time: the clock EngineLoop advances each frame (realtimeSinceStartup counts the unscaled frame time the host feeds in).
namespace UnityEngine
{
	public static class Time
	{
		internal static double timeValue;
		internal static double unscaledTimeValue;
		internal static double fixedTimeValue;
		internal static double levelLoadTime;
		internal static float deltaTimeValue;
		internal static float unscaledDeltaTimeValue;
		internal static bool inFixedUpdate;
		private static float timeScaleValue = 1f;

		public static float time
		{
			get { return (float)Time.timeValue; }
		}

		public static float deltaTime
		{
			get { return Time.inFixedUpdate ? Time.fixedDeltaTime : Time.deltaTimeValue; }
		}

		public static float unscaledTime
		{
			get { return (float)Time.unscaledTimeValue; }
		}

		public static float unscaledDeltaTime
		{
			get { return Time.unscaledDeltaTimeValue; }
		}

		public static float fixedTime
		{
			get { return (float)Time.fixedTimeValue; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return Time.timeScaleValue; }
			set { Time.timeScaleValue = value < 0f ? 0f : value; }
		}

		public static int frameCount { get; internal set; }

		public static float realtimeSinceStartup
		{
			// Moves only when the host advances the unscaled clock, unlike Unity, where
			// realtimeSinceStartup reads the real clock and changes within a frame too.
			get { return (float)Time.unscaledTimeValue; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(Time.timeValue - Time.levelLoadTime); }
		}

		internal static void Reset()
		{
			Time.timeValue = 0;
			Time.unscaledTimeValue = 0;
			Time.fixedTimeValue = 0;
			Time.levelLoadTime = 0;
			Time.deltaTimeValue = 0f;
			Time.unscaledDeltaTimeValue = 0f;
			Time.inFixedUpdate = false;
			Time.timeScaleValue = 1f;
			Time.fixedDeltaTime = 0.02f;
			Time.frameCount = 0;
		}
	}
}
