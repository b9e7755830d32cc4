using UnityEngine;

namespace WunderCameraInternal
{
	/// <summary>
	/// Shared constant values of the camera code.
	/// </summary>
	public static class Defaults
	{
		public static readonly Vector2 half2 = new Vector2(0.5f, 0.5f);
	}
}
