/*
 * Configures a desert beetle obstacle. isFlying calls GetLucky on _chaseVsRiseRatio on every read,
 * and three MoveData records hold the offset, speed and curve for the fly, swing and chase moves.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using DALRITRO.Utilities;

[CreateAssetMenu(
	menuName = "ScriptableObjects/Race/Obstacles/BeetleObstaclePreset",
	fileName = "BeetleObstaclePreset"
)]
public class DesertBeetleObstaclePreset : ScriptableObject
{
	// state
	[SerializeField, NormalizedRange]
	private float _chaseVsRiseRatio = 0.5f;
	public bool isFlying => _chaseVsRiseRatio.GetLucky();

	// settings

	[SerializeField, NormalizedRange]
	private float _rotationSmoothing = 0.5f;
	public float rotationSmoothing => _rotationSmoothing;

	// movement

	[Serializable]
	public struct MoveData
	{
		/// <summary>
		/// Builds a new struct and a new linear curve on every access, so the three fields below
		/// start with separate AnimationCurve objects.
		/// </summary>
		public static MoveData Default =>
			new MoveData() {
				offset = new Vector3(0f, 0.36f, 0f),
				speed = 0.12f,
				curve = AnimationCurve.Linear(0f, 0f, 1f, 1f)
			};
		public Vector3 offset;
		public float speed;
		public AnimationCurve curve;
	}

	[FormerlySerializedAs("_rise")]
	[SerializeField]
	private MoveData _fly = MoveData.Default;

	/// <summary>
	/// Returns a copy of the struct, but its curve is still the asset's own AnimationCurve object.
	/// </summary>
	public MoveData flyData => _fly;

	[SerializeField]
	private MoveData _swing = MoveData.Default;

	public MoveData swingData => _swing;

	[SerializeField]
	private MoveData _chase = MoveData.Default;

	public MoveData chaseData => _chase;
}
