/*
 * Ferret tuning asset. CopySerialized copies the inspector-edited private fields into public
 * non-serialized fields that FerretRacePet reads at run time. MoveData groups the speed-controller
 * parameters, with one set per movement state: approach, follow, thrust and leave.
 */
using UnityEngine;

namespace Race
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/Presets/Ferret", fileName = "FerretPreset")]
	public class FerretRacePetPreset : BaseRacePetPreset
	{
		/// <summary>
		/// xSpeedRange clamps speed and supplies the target-speed end points. xAccelerationRange
		/// clamps acceleration. maxAccelerationTime floors the time allowed to reach target speed.
		/// predictionTime extrapolates both positions. The X+ range applies when the target is
		/// ahead and the X- range when it is behind.
		/// </summary>
		[System.Serializable]
		public struct MoveData
		{
			[Header("Common")]
			public FloatRange xSpeedRange;
			public FloatRange xAccelerationRange;
			public float maxAccelerationTime;
			public float predictionTime;
			[Header("X+")]
			public FloatRange xPosRefDistanceRange;
			[Header("X-")]
			public FloatRange xNegRefDistanceRange;
			/// <summary>
			/// Only the two times get defaults; the ranges must be set on each preset.
			/// </summary>
			public static readonly MoveData Default = new MoveData
			{
				maxAccelerationTime = 0.1f,
				predictionTime = 0.1f
			};
		}

		[SerializeField, Tooltip("Start offset from Left screen edge")]
		private float _startOffset = -1;
		[SerializeField, Tooltip("Required to 'push' Ferret forward when in Thrusted state (e.g. for passing Bridge)")]
		private float _selfDriveOffset;
		[SerializeField, Tooltip("Normal offset around Vehicle")]
		private float _normalVehicleOffset = 0.5f;
		[SerializeField, Tooltip("Normal offset around Vehicle")]
		private float _thrustedVehicleOffset = 0.32f;
		/// <summary>
		/// Added to the right camera anchor's x to form the leave target.
		/// </summary>
		[SerializeField, Tooltip("Target offset from Left screen edge")]
		private float _leaveOffset = -1;
		/// <summary>
		/// Distance along x at which Approaching turns into Following and Leaving turns into Off.
		/// </summary>
		[SerializeField]
		private float _targetThreshold = 0.01f;
		[SerializeField, Tooltip("Reference speed")]
		private FloatRange _refSpeedRange = new FloatRange(2.5f, 4);
		[SerializeField, Tooltip("Animation speed based on reference speed")]
		private FloatRange _animSpeedRange = new FloatRange(0.8f, 1.5f);
		[SerializeField]
		private MoveData _approachMoveData = MoveData.Default;
		[SerializeField]
		private MoveData _followMoveData = MoveData.Default;
		[SerializeField]
		private MoveData _thrustMoveData = MoveData.Default;
		[SerializeField]
		private MoveData _leaveMoveData = MoveData.Default;
		/// <summary>
		/// Fraction of the remaining angle gap kept after one second of smoothing.
		/// </summary>
		[SerializeField]
		private float _angleSmoothing = 0.5f;
		[Header("Behaviour")]
		[SerializeField]
		private float _maxIdentityDistance = 1f;
		/// <summary>
		/// Thrust start is tested before thrust end on each detected trigger.
		/// </summary>
		[SerializeField]
		private IdentityType _thrustStartId;
		[SerializeField]
		private IdentityType _thrustEndId;
		/// <summary>
		/// Subtracted from the hit's x, so the action fires this far before the trigger.
		/// </summary>
		[SerializeField]
		private float _thrustStartDistance;
		[SerializeField]
		private float _thrustEndDistance;
		/// <summary>
		/// Multiplied by body mass to form the jump impulse.
		/// </summary>
		[SerializeField]
		private Vector2 _jumpVelocity = new Vector2(0.25f, 0.5f);

		/// <summary>
		/// The public copies hold default values until CopySerialized has run.
		/// </summary>
		[System.NonSerialized]
		public float startOffset;
		[System.NonSerialized]
		public float selfDriveOffset;
		[System.NonSerialized]
		public float normalVehicleOffset;
		[System.NonSerialized]
		public float thrustedVehicleOffset;
		[System.NonSerialized]
		public float leaveOffset;
		[System.NonSerialized]
		public float targetThreshold;
		[System.NonSerialized]
		public FloatRange refSpeedRange;
		[System.NonSerialized]
		public FloatRange animSpeedRange;
		[System.NonSerialized]
		public MoveData approachMoveData;
		[System.NonSerialized]
		public MoveData followMoveData;
		[System.NonSerialized]
		public MoveData thrustMoveData;
		[System.NonSerialized]
		public MoveData leaveMoveData;
		[System.NonSerialized]
		public float angleSmoothing;
		[System.NonSerialized]
		public float maxIdentityDistance;
		[System.NonSerialized]
		public IdentityType thrustStartId;
		[System.NonSerialized]
		public IdentityType thrustEndId;
		[System.NonSerialized]
		public float thrustStartDistance;
		[System.NonSerialized]
		public float thrustEndDistance;
		[System.NonSerialized]
		public Vector2 jumpVelocity;

		protected override void CopySerialized()
		{
			// The base copy runs first, then every ferret-specific field is copied one to one.
			base.CopySerialized();

			startOffset = _startOffset;
			selfDriveOffset = _selfDriveOffset;
			normalVehicleOffset = _normalVehicleOffset;
			thrustedVehicleOffset = _thrustedVehicleOffset;
			leaveOffset = _leaveOffset;
			targetThreshold = _targetThreshold;
			refSpeedRange = _refSpeedRange;	
			animSpeedRange = _animSpeedRange;
			approachMoveData = _approachMoveData;
			followMoveData = _followMoveData;
			thrustMoveData = _thrustMoveData;
			leaveMoveData = _leaveMoveData;
			angleSmoothing = _angleSmoothing;
			maxIdentityDistance = _maxIdentityDistance;
			thrustStartId = _thrustStartId;
			thrustEndId = _thrustEndId;
			thrustStartDistance = _thrustStartDistance;
			thrustEndDistance = _thrustEndDistance;
			jumpVelocity = _jumpVelocity;
		}
	}
}
