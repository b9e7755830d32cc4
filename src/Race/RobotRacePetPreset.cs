/*
 * Holds inspector-edited settings for the Robot pet, which RobotRacePet reads. They cover start,
 * follow and leave offsets, the arrival threshold, the speed-to-animation mapping and height
 * keeping above surfaces. They also hold per-state movement tuning and the healing beam angle,
 * duration and cooldown. CopySerialized copies each serialized field into a public non-serialized
 * field.
 */
using UnityEngine;

namespace Race
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/Presets/Robot", fileName = "RobotPreset")]
	public class RobotRacePetPreset : BaseRacePetPreset
	{
		#region Inspector variables

		/// <summary>
		/// Added to the camera's top-left anchor to give the spawn point.
		/// </summary>
		[SerializeField, Tooltip("Start offset from TopLeft screen corner")]
		private Vector2 _startOffset = new Vector2(-1, 1);
		[SerializeField, Tooltip("Normal position around Vehicle")]
		private Vector2 _vehicleOffset = new Vector2(0.32f, 0.5f);
		/// <summary>
		/// Added to the robot's own position when it starts leaving; with (2, 4), a robot at (10,
		/// 3) heads for (12, 7).
		/// </summary>
		[SerializeField, Tooltip("Target offset from Vehicle")]
		private Vector2 _leaveOffset = new Vector2(2, 4);
		/// <summary>
		/// Arrival distance at which approaching turns into following and leaving turns off.
		/// </summary>
		[SerializeField] private float _targetThreshold = 0.01f;
		[SerializeField, Tooltip("Reference speed")]
		private FloatRange _refSpeedRange = new FloatRange(2.5f, 4);
		[SerializeField, Tooltip("Animation speed based on reference speed")]
		private FloatRange _animSpeedRange = new FloatRange(0.8f, 1.5f);
		[SerializeField] private float _minHeight = 0.1f;
		[SerializeField] private float _heightPredictionTime = 0.25f;
		/// <summary>
		/// Multiplied by heightPredictionTime to form the base of the per-frame smoothing factor;
		/// smaller values lift the robot faster toward its minimum height.
		/// </summary>
		[SerializeField] private float _heightFilter = 0.1f;
		[SerializeField] private MoveData _approachMoveData = MoveData.Default;
		[SerializeField] private MoveData _followMoveData = MoveData.Default;
		[SerializeField] private MoveData _leaveMoveData = MoveData.Default;
		/// <summary>
		/// Rotation applied to the robot-to-vehicle direction when orienting the beam sprite.
		/// </summary>
		[SerializeField] private float _healingBeamStartAngle = -90;
		[SerializeField] private float _healingDuration = 2;
		[SerializeField, Tooltip("While cooling down Time Activity is paused")]
		private float _coolDownDuration = 20;

		#endregion

		[System.Serializable]
		public struct MoveData
		{
			/// <summary>
			/// Only timing fields are set, so ranges and angleSmooth keep their default values;
			/// tilting is skipped while angleRefSpeedRange.distance is about zero.
			/// </summary>
			public static readonly MoveData Default = new MoveData
			{
				maxAccelerationTime = 0.1f,
				predictionTime = 0.1f,
				slowDistanceThreshold = -0.2f,
			};

			[Header("Common")]
			public FloatRange xSpeedRange;
			public FloatRange ySpeedRange;
			public FloatRange xAccelerationRange;
			public FloatRange yAccelerationRange;
			/// <summary>
			/// maxAccelerationTime is the floor on the time a speed change is spread over;
			/// predictionTime is how far ahead both positions are extrapolated.
			/// </summary>
			public float maxAccelerationTime;
			public float predictionTime;
			public float slowDistanceThreshold;
			[Header("Angle")]
			public FloatRange angleRefSpeedRange;
			public FloatRange angleRange;
			public float angleSmooth;
			[Header("X+")]
			public FloatRange xPosRefDistanceRange;
			[Header("X-")]
			public FloatRange xNegRefDistanceRange;
			[Header("Y+")]
			public FloatRange yPosRefDistanceRange;
			[Header("Y-")]
			public FloatRange yNegRefDistanceRange;
		}

		#region Init

		/// <summary>
		/// The base copy runs first; a new serialized field needs a matching line here, or its
		/// public copy keeps its default.
		/// </summary>
		protected override void CopySerialized()
		{
			base.CopySerialized();

			startOffset = _startOffset;
			vehicleOffset = _vehicleOffset;
			leaveOffset = _leaveOffset;
			targetThreshold = _targetThreshold;
			refSpeedRange = _refSpeedRange;
			animSpeedRange = _animSpeedRange;
			minHeight = _minHeight;
			heightPredictionTime = _heightPredictionTime;
			heightFilter = _heightFilter;
			approachMoveData = _approachMoveData;
			followMoveData = _followMoveData;
			leaveMoveData = _leaveMoveData;
			healingBeamStartAngle = _healingBeamStartAngle;
			healingDuration = _healingDuration;
			coolDownDuration = _coolDownDuration;
		}

		#endregion

		#region Public variables

		[System.NonSerialized] public Vector2 startOffset;
		[System.NonSerialized] public Vector2 vehicleOffset;
		[System.NonSerialized] public Vector2 leaveOffset;
		[System.NonSerialized] public float targetThreshold;
		[System.NonSerialized] public FloatRange refSpeedRange;
		[System.NonSerialized] public FloatRange animSpeedRange;
		[System.NonSerialized] public float minHeight;
		[System.NonSerialized] public float heightPredictionTime;
		[System.NonSerialized] public float heightFilter;
		[System.NonSerialized] public MoveData approachMoveData;
		[System.NonSerialized] public MoveData followMoveData;
		[System.NonSerialized] public MoveData leaveMoveData;
		[System.NonSerialized] public float healingBeamStartAngle;
		[System.NonSerialized] public float healingDuration;
		[System.NonSerialized] public float coolDownDuration;

		#endregion
	}
}
