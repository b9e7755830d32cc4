using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// One camera float stored as an asset: the sway that WunderCameraFloater.ApplyPreset sets
	/// before a scene's floating starts.
	/// </summary>
	public class WunderCameraFloaterPreset : ScriptableObject
	{
		public Vector2	amplitude = new Vector2(0.05f, 0.1f);
		public Vector2	frequency = new Vector2(0.2f, 0.3f);
	}
}
