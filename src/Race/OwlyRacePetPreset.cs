/*
 * Holds inspector-edited settings for the Owly pet: screen and vehicle offsets, speed-to-animation
 * ranges, height keeping and per-phase movement tuning. CopySerialized copies every private
 * serialized field into a matching public non-serialized field. Runtime code reads those copies,
 * and changes made to them are not saved into the asset.
 */
using UnityEngine;

namespace Race
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/Presets/Owly", fileName = "OwlyPreset")]
	public class OwlyRacePetPreset : BaseRacePetPreset
	{
		#region Inspector variables

		[SerializeField, Tooltip("Start offset from TopLeft screen corner")]
		private Vector2 _startOffset = new Vector2(-1, 1);
		[SerializeField, Tooltip("Normal position around Vehicle")]
		private Vector2 _vehicleOffset = new Vector2(0.32f, 0.5f);
		[SerializeField, Tooltip("Target offset from Vehicle")]
		private Vector2 _leaveOffset = new Vector2(2, 4);
		[SerializeField] private float _targetThreshold = 0.01f;
		[SerializeField, Tooltip("Reference speed")]
		private FloatRange _refSpeedRange = new FloatRange(2.5f, 4);
		[SerializeField, Tooltip("Animation speed based on reference speed")]
		private FloatRange _animSpeedRange = new FloatRange(0.8f, 1.5f);
		[SerializeField] private float _minHeight = 0.1f;
		[SerializeField] private float _heightPredictionTime = 0.25f;
		[SerializeField] private float _heightFilter = 0.1f;
		[SerializeField] private MoveData _approachMoveData = MoveData.Default;
		[SerializeField] private MoveData _followMoveData = MoveData.Default;
		[SerializeField] private MoveData _leaveMoveData = MoveData.Default;

		#endregion

		/// <summary>
		/// Movement tuning for one phase; the preset keeps one instance each for approach, follow
		/// and leave, split into common limits and per-direction ranges for each axis sign.
		/// </summary>
		[System.Serializable]
		public struct MoveData
		{
			/// <summary>
			/// Only the scalar timing and threshold fields are set here; every range keeps its
			/// type's default value until edited in the inspector.
			/// </summary>
			public static readonly MoveData Default = new MoveData
			{
				maxAccelerationTime = 0.1f,
				predictionTime = 0.1f,
				slowDistanceThreshold = -0.2f,
				slowSpeedThreshold = 1.1f,
				fastSpeedThreshold = 2,
			};

			[Header("Common")]
			public FloatRange xSpeedRange;
			public FloatRange ySpeedRange;
			public FloatRange xAccelerationRange;
			public FloatRange yAccelerationRange;
			public float maxAccelerationTime;
			public float predictionTime;
			public float slowDistanceThreshold;
			public float slowSpeedThreshold;
			public float fastSpeedThreshold;
			[Header("X+")]
			public FloatRange xPosRefDistanceRange;
			public FloatRange xPosAccelerationRange;
			[Header("X-")]
			public FloatRange xNegRefDistanceRange;
			public FloatRange xNegAccelerationRange;
			[Header("Y+")]
			public FloatRange yPosRefDistanceRange;
			public FloatRange yPosAccelerationRange;
			[Header("Y-")]
			public FloatRange yNegRefDistanceRange;
			public FloatRange yNegAccelerationRange;
		}

		#region Init

		/// <summary>
		/// The base copy runs first, then each serialized value goes to its public counterpart; a
		/// field added to the inspector section needs a line here, or its public copy stays at its
		/// default.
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
		}

		#endregion

		#region Public variables

		/// <summary>
		/// Runtime copies filled by CopySerialized; they hold nothing meaningful until it has run.
		/// </summary>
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

		#endregion
	}
}
