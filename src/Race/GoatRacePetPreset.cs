/*
 * Goat pet tuning asset with inspector fields for offsets, speed and animation ranges, per-phase
 * movement data, and gallop, jump and thrust settings. CopySerialized runs the base copy, then
 * mirrors every serialized field into a public non-serialized field of the same name without the
 * underscore. Other classes can reach the values only through those mirrors, because the
 * serialized fields are private.
 */
using System;
using UnityEngine;

namespace Race
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Pets/Presets/Goat", fileName = "GoatPreset")]
    public class GoatRacePetPreset : BaseRacePetPreset
    {
        /// <summary>
        /// Movement tuning for one phase; being serializable, each phase shows as its own block in
        /// the inspector.
        /// </summary>
        [Serializable]
        public struct MoveData
        {
            /// <summary>
            /// Header attributes only group fields in the inspector; they change no data.
            /// </summary>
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
            /// Only the two times are set, both to 0.1; every range keeps its default value unless
            /// it is set in the inspector.
            /// </summary>
            public static readonly MoveData Default = new MoveData
            {
                maxAccelerationTime = 0.1f,
                predictionTime = 0.1f,
            };
        }

        [SerializeField, Tooltip("Start offset from Left screen edge")]
        private float _startOffset = -1f;
        [SerializeField, Tooltip("Required to 'push' Goat forward when in Thrusted state (e.g. for passing Bridge)")]
        private float _selfDriveOffset = 0;
        [SerializeField, Tooltip("Normal offset around Vehicle")]
        private float _normalVehicleOffset = 0.7f;
        [SerializeField, Tooltip("Short thrusted offset around Vehicle")]
        private float _shortThrustedVehicleOffset = 1.2f;
        [SerializeField, Tooltip("Long thrusted offset around Vehicle")]
        private float _longThrustedVehicleOffset = 1.8f;
        [SerializeField, Tooltip("Target offset from Left screen edge")]
        private float _leaveOffset = -1f;
        [SerializeField]
        private float _targetThreshold = 0.01f;

        [SerializeField, Tooltip("Reference speed")]
        private FloatRange _refSpeedRange = new FloatRange(2.5f, 4f);
        [SerializeField, Tooltip("Animation speed based on reference speed")]
        private FloatRange _animSpeedRange = new FloatRange(0.8f, 1.5f);

        /// <summary>
        /// Each phase field starts from its own copy of Default because MoveData is a struct, so
        /// editing one phase in the inspector leaves the others unchanged.
        /// </summary>
        [SerializeField]
        private MoveData _approachMoveData = MoveData.Default;
        [SerializeField]
        private MoveData _followMoveData = MoveData.Default;
        [SerializeField]
        private MoveData _shortThrustMoveData = MoveData.Default;
        [SerializeField]
        private MoveData _longThrustMoveData = MoveData.Default;
        [SerializeField]
        private MoveData _leaveMoveData = MoveData.Default;

        [Header("Movement")]
        [SerializeField]
        private float _angleSmoothing = 0.5f;
        [SerializeField]
        private float _runningAngularDrag = 0;
        [SerializeField]
        private float _fallenAngularDrag = 2f;

        [Header("Behaviour")]
        [SerializeField]
        private float _closeWorkDuration = 0.25f;
        [SerializeField]
        private float _gallopSampleDistance = 0.1f;
        [SerializeField]
        private float _gallopHeightThreshold = 0.1f;
        [SerializeField]
        private float _gallopDuration = 2f;
        [SerializeField]
        private float _maxIdentityDistance = 1f;
        /// <summary>
        /// IdentityType fields have no initializer and start at the enum's default value.
        /// </summary>
        [SerializeField]
        private IdentityType _usualJumpId;
        /// <summary>
        /// The usual and forward jump velocities start at the same value of (1.2, 2.2) until
        /// changed per asset.
        /// </summary>
        [SerializeField]
        private Vector2 _usualJumpVelocity = new Vector2(1.2f, 2.2f);
        [SerializeField]
        private IdentityType _forwardJumpId;
        [SerializeField]
        private float _forwardJumpDistance = 0.25f;
        [SerializeField]
        private Vector2 _forwardJumpVelocity = new Vector2(1.2f, 2.2f);
        [SerializeField]
        private IdentityType _shortThrustId;
        [SerializeField]
        private float _shortThrustDistance = 0.8f;
        [SerializeField]
        private float _shortThrustDuration = 1.25f;
        [SerializeField]
        private IdentityType _longThrustStartId;
        [SerializeField]
        private IdentityType _longThrustEndId;
        /// <summary>
        /// These have no initializer, so both long thrust distances start at 0 on a new asset,
        /// unlike the short thrust distance of 0.8.
        /// </summary>
        [SerializeField]
        private float _longThrustStartDistance;
        [SerializeField]
        private float _longThrustEndDistance;

        /// <summary>
        /// Each mirror matches one serialized field; a new serialized field needs both a mirror
        /// here and an assignment in CopySerialized, or readers of the mirror only see its default.
        /// </summary>
        [NonSerialized] public float startOffset;
        [NonSerialized] public float selfDriveOffset;
        [NonSerialized] public float normalVehicleOffset;
        [NonSerialized] public float shortThrustedVehicleOffset;
        [NonSerialized] public float longThrustedVehicleOffset;
        [NonSerialized] public float leaveOffset;
        [NonSerialized] public float targetThreshold;
        [NonSerialized] public FloatRange refSpeedRange;
        [NonSerialized] public FloatRange animSpeedRange;
        [NonSerialized] public MoveData approachMoveData;
        [NonSerialized] public MoveData followMoveData;
        [NonSerialized] public MoveData shortThrustMoveData;
        [NonSerialized] public MoveData longThrustMoveData;
        [NonSerialized] public MoveData leaveMoveData;
        [NonSerialized] public float angleSmoothing;
        [NonSerialized] public float runningAngularDrag;
        [NonSerialized] public float fallenAngularDrag;
        [NonSerialized] public float closeWorkDuration;
        [NonSerialized] public float gallopSampleDistance;
        [NonSerialized] public float gallopHeightThreshold;
        [NonSerialized] public float gallopDuration;
        [NonSerialized] public float maxIdentityDistance;
        [NonSerialized] public IdentityType usualJumpId;
        [NonSerialized] public Vector2 usualJumpVelocity;
        [NonSerialized] public IdentityType forwardJumpId;
        [NonSerialized] public float forwardJumpDistance;
        [NonSerialized] public Vector2 forwardJumpVelocity;
        [NonSerialized] public IdentityType shortThrustId;
        [NonSerialized] public float shortThrustDistance;
        [NonSerialized] public float shortThrustDuration;
        [NonSerialized] public IdentityType longThrustStartId;
        [NonSerialized] public IdentityType longThrustEndId;
        [NonSerialized] public float longThrustStartDistance;
        [NonSerialized] public float longThrustEndDistance;

        /// <summary>
        /// Calls the base copy first, then copies field by field; MoveData values are copied as
        /// whole structs, so later changes to a mirror's MoveData do not reach the serialized asset
        /// data.
        /// </summary>
        protected override void CopySerialized()
        {
            base.CopySerialized();

            startOffset = _startOffset;
            selfDriveOffset = _selfDriveOffset;
            normalVehicleOffset = _normalVehicleOffset;
            shortThrustedVehicleOffset = _shortThrustedVehicleOffset;
            longThrustedVehicleOffset = _longThrustedVehicleOffset;
            leaveOffset = _leaveOffset;
            targetThreshold = _targetThreshold;
            refSpeedRange = _refSpeedRange;
            animSpeedRange = _animSpeedRange;
            approachMoveData = _approachMoveData;
            followMoveData = _followMoveData;
            shortThrustMoveData = _shortThrustMoveData;
            longThrustMoveData = _longThrustMoveData;
            leaveMoveData = _leaveMoveData;
            angleSmoothing = _angleSmoothing;
            runningAngularDrag = _runningAngularDrag;
            fallenAngularDrag = _fallenAngularDrag;
            closeWorkDuration = _closeWorkDuration;
            gallopSampleDistance = _gallopSampleDistance;
            gallopHeightThreshold = _gallopHeightThreshold;
            gallopDuration = _gallopDuration;
            maxIdentityDistance = _maxIdentityDistance;
            usualJumpId = _usualJumpId;
            usualJumpVelocity = _usualJumpVelocity;
            forwardJumpId = _forwardJumpId;
            forwardJumpDistance = _forwardJumpDistance;
            forwardJumpVelocity = _forwardJumpVelocity;
            shortThrustId = _shortThrustId;
            shortThrustDistance = _shortThrustDistance;
            shortThrustDuration = _shortThrustDuration;
            longThrustStartId = _longThrustStartId;
            longThrustEndId = _longThrustEndId;
            longThrustStartDistance = _longThrustStartDistance;
            longThrustEndDistance = _longThrustEndDistance;
        }
    }
}
