/*
 * Abstract preset for lake obstacles: the serialized length range, surface shrink, vehicle slide
 * distance and camera follower influence and duration are copied one to one into public
 * non-serialized fields by CopySerialized, which subclasses may override further.
 */
using UnityEngine;
public abstract class BaseLakeObstaclePreset : BasePreset
{
	#region Fields
	// Serialized
	[Header("Main")]
	[SerializeField] protected FloatRange _length = new FloatRange(2f, 4f);
	[SerializeField] protected float _surfaceLengthShrink = 0.03f;
	[SerializeField] protected float _vehicleSlideDistance = 1f;
    [Header("Camera")]
	[SerializeField] private Vector2 _cameraFollowerInfluence = new Vector2(4f, 1f);
	[SerializeField] private float _cameraFollowerDuration = 0.25f;

	// Non-Serialized
	[System.NonSerialized] public FloatRange length;
	[System.NonSerialized] public float surfaceLengthShrink;
	[System.NonSerialized] public float vehicleSlideDistance;
	[System.NonSerialized] public Vector2 cameraFollowerInfluence;
	[System.NonSerialized] public float cameraFollowerDuration;
	#endregion Fields

	#region Methods: Protected
	/// <summary>
	/// Copies each of the five serialized values into its runtime counterpart and returns true; the
	/// Vector2 influence is a struct and so is copied by value.
	/// </summary>
	protected override bool CopySerialized()
	{
		length = _length;
		surfaceLengthShrink = _surfaceLengthShrink;
		vehicleSlideDistance = _vehicleSlideDistance;
		cameraFollowerInfluence = _cameraFollowerInfluence;
		cameraFollowerDuration = _cameraFollowerDuration;

		return true;
	}
	#endregion Methods: Protected
}
