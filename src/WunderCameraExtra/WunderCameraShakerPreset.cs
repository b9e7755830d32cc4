using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// One camera shake stored as an asset: the values WunderCameraShaker.Shake otherwise takes as
	/// arguments.
	/// </summary>
	public class WunderCameraShakerPreset : ScriptableObject
	{
		public Vector2	force = new Vector2(0f, 0.05f);
		public int		steps = 5;
		public float	durationInSeconds = 1f;
		public float	dampingStrengthPerStep = 15f;
		public float	delayInSeconds = 0f;
		public bool		shakeHorizontal = false;
		public bool		randomized = false;
	}
}
