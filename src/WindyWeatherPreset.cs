/*
 * Editable asset describing windy weather with two particle setups, inFaceData and inButtData. It
 * also holds a probability between 0 and 1, limited by its Range attribute, for the opposite
 * direction. Each setup is a Data struct that starts from Data.Default.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Weather/WindyWeatherPreset")]
public class WindyWeatherPreset : ScriptableObject
{
	public Data inFaceData
	{
		get { return _inFaceData; }
	}

	public Data inButtData
	{
		get { return _inButtData; }
	}

	public float oppositeDirectionProbability
	{
		get { return _oppositeDirectionProbability; }
	}

	/// <summary>
	/// Data is a struct, so each field gets its own copy of Default and editing one does not change
	/// the other.
	/// </summary>
	[SerializeField]
	private Data _inFaceData = Data.Default;

	[SerializeField]
	private Data _inButtData = Data.Default;

	[SerializeField, Range(0f, 1f)]
	private float _oppositeDirectionProbability = 0.5f;

	[Serializable]
	public struct Data
	{
		/// <summary>
		/// Shared starting values: anchored to the Right edge with the emission shape rotated 90
		/// degrees about z.
		/// </summary>
		public static readonly Data Default = new Data
		{
			anchor = WunderCamera.Anchor.Right,
			shapeRotation = new UnityEngine.Vector3(0f, 0f, 90f),
			cameraEdgeOffset = 0.5f,
			cameraSpeedFactor = 0.25f,
			particleLifeDuration = 2.5f,
			trailLifeDurationRange = new FloatRange(0.05f, 0.1f),
			stopMoveSpeedRange = new FloatRange(0.05f, 0.15f),
			rateOverTimeRange = new FloatRange(10f, 0f),
			rateOverDistanceRange = new FloatRange(0f, 20f)
		};

		[SerializeField]
		public WunderCamera.Anchor anchor;

		[SerializeField]
		public Vector3 shapeRotation;

		[SerializeField]
		public float cameraEdgeOffset;

		[SerializeField]
		public float cameraSpeedFactor;

		[SerializeField]
		public float particleLifeDuration;

		[SerializeField]
		public FloatRange trailLifeDurationRange;

		[SerializeField]
		public FloatRange stopMoveSpeedRange;

		/// <summary>
		/// Range values are stored as given, so min may exceed max as in the default (10, 0).
		/// </summary>
		[SerializeField]
		public FloatRange rateOverTimeRange;

		[SerializeField]
		public FloatRange rateOverDistanceRange;
	}
}
