/*
 * Tuning preset for a race vehicle. Designers edit private serialized fields grouped under
 * inspector headers, and the CopySerialized override copies each one into a public NonSerialized
 * field of matching name, which is what runtime code reads. The public fields are not saved with
 * the asset, so they hold zero or null until CopySerialized runs, and each run overwrites runtime
 * changes to them with the inspector values. The one computed member, randomWheelDetachVelocity,
 * reads the serialized wheel bounds directly.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Vehicles/" + nameof(VehiclePreset), fileName = nameof(VehiclePreset))]
public class VehiclePreset : BasePreset
{
    /// <summary>
    /// Each read draws a new value, so a caller that needs one velocity more than once has to keep
    /// the result.
    /// </summary>
    public Vector2 randomWheelDetachVelocity
    {
        get
        {
            // X and Y are drawn independently, so direction varies as well as speed. With the
            // defaults both components lie in 2.25 to 2.75, giving a magnitude from about 3.18 to
            // 3.89.
            var xFactor = UnityEngine.Random.Range(_minWheelDetachVelocity.x, _maxWheelDetachVelocity.x);
            var yFactor = UnityEngine.Random.Range(_minWheelDetachVelocity.y, _maxWheelDetachVelocity.y);
            return new Vector2(xFactor, yFactor);
        }
    }

    /// <summary>
    /// Public runtime copies start here; each of them below is filled only by CopySerialized.
    /// </summary>
    [NonSerialized]
    public float rollBackDuration;
    [NonSerialized]
    public float stuckDuration;

    [NonSerialized]
    public FloatRange engineVertSpeedLimit;
    [NonSerialized]
    public FloatRange engineVertSpeedFreq;
    [NonSerialized]
    public FloatRange engineHorSpeedLimit;
    [NonSerialized]
    public FloatRange engineHorSpeedFreq;
    [NonSerialized]
    public float engineOffSurfaceMaxFreq;
    [NonSerialized]
    public float engineOffSurfaceFreqIncSpeed;
    [NonSerialized]
    public float engineOffSurfaceFreqDecSpeed;

    [NonSerialized]
    public float normalSpeed;
    [NonSerialized]
    public float boosterSpeed;
    [NonSerialized]
    public float startSpeed;
    [NonSerialized]
    public float startSpeedDelay;
    [NonSerialized]
    public float startSpeedDuration;
    [NonSerialized]
    public float accelerationDuration;

    [NonSerialized]
    public float speedZoom;
    [NonSerialized]
    [NormalizedRange]
    public float speedZoomSmoothness;
    [NonSerialized]
    public float speedZoomReliefSpeed;
    [NonSerialized]
    public Vector2 speedZoomOffset;
    [NonSerialized]
    public Vector2 speedZoomOffsetInfluence;

    [NonSerialized]
    public float hoverFactor;
    [NonSerialized]
    public float heightPredictionTime;
    [NonSerialized]
    public float minFrontHeightAboveSurface;
    [NonSerialized]
    public float hoverHeightAboveSurfaceLimit;

    [NonSerialized]
    public FloatRange brakeTorqueRange;
    [NonSerialized]
    public FloatRange brakeTorqueSpeedRange;
    [NonSerialized]
    public FloatRange brakeDownForce;
    [NonSerialized]
    public FloatRange heightRange;
    [NonSerialized]
    public FloatRange absAngleChange;
    [NonSerialized]
    public FloatRange angleIgnore;
    [NonSerialized]
    public FloatRange angleLimit;
    [NonSerialized]
    public float anglePredictionTime;
    [NonSerialized]
    public float impulseFactor;

    [NonSerialized]
    public float rideBoostTargetAngle;
    [NonSerialized]
    public float rideBoostTargetAngleDuration;
    [NonSerialized]
    public float flightBoostTargetAngle;
    [NonSerialized]
    public float flightBoostTargetAngleDuration;
    [NonSerialized]
    public float flightTargetAngle;
    [NonSerialized]
    public float jumpTargetAngle;

    [NonSerialized]
    public float detachWheelFallTroughDelay;
    /// <summary>
    /// These copies are not what randomWheelDetachVelocity reads, so changing them at runtime does
    /// not change the drawn velocity.
    /// </summary>
    [NonSerialized]
    public Vector2 minWheelDetachVelocity;
    [NonSerialized]
    public Vector2 maxWheelDetachVelocity;
    [NonSerialized]
    public PhysicsMaterial2D detachWheelMaterial;

    [NonSerialized]
    public FloatRange animationSpeedRefRange;
    [NonSerialized]
    public FloatRange animationSpeedRange;

    [NonSerialized]
    public float longJumpHalfDuration;

    [NonSerialized]
    public Vector2 appearanceOffset;
    [NonSerialized]
    public Vector2 appearanceSampleBox;
    /// <summary>
    /// Declared before the first Header, so the inspector shows it at the top with no group
    /// heading.
    /// </summary>
    [SerializeField]
    private PhysicsMaterial2D _detachWheelMaterial;

    /// <summary>
    /// Header draws its label above the field it is attached to; the fields after it appear under
    /// that label until the next Header.
    /// </summary>
    [Header("Game Over")]
    [SerializeField]
    private float _rollBackDuration = 1f;

    [SerializeField]
    private float _stuckDuration = 1f;

    [Header("Engine")]
    [SerializeField]
    private FloatRange _engineVertSpeedLimit = new FloatRange(-1f, 1f);

    [SerializeField]
    private FloatRange _engineVertSpeedFreq = new FloatRange(1.1f, 0.9f);

    [SerializeField]
    private FloatRange _engineHorSpeedLimit = new FloatRange(0.5f, 2f);

    [SerializeField]
    private FloatRange _engineHorSpeedFreq = new FloatRange(0.8f, 1.1f);

    [SerializeField]
    private float _engineOffSurfaceMaxFreq = 0.3f;

    [SerializeField]
    private float _engineOffSurfaceFreqIncSpeed = 0.3f;

    [SerializeField]
    private float _engineOffSurfaceFreqDecSpeed = 1f;

    [Header("Ride")]

    [SerializeField]
    private float _normalSpeed = 1.8f;

    [SerializeField]
    private float _boosterSpeed = 3.2f;

    /// <summary>
    /// With the defaults the start speed equals the booster speed of 3.2, against a normal speed of
    /// 1.8.
    /// </summary>
    [SerializeField]
    private float _startSpeed = 3.2f;

    [SerializeField]
    private float _startSpeedDelay = 1f;

    [SerializeField]
    private float _startSpeedDuration = 2f;

    [SerializeField]
    private float _accelerationDuration = 1.5f;


    [Header("Speed Zooming")]

    [SerializeField]
    private float _speedZoom = 0.85f;

    [SerializeField]
    [NormalizedRange]
    private float _speedZoomSmoothness = 0.95f;

    [SerializeField]
    private float _speedZoomReliefSpeed = 0.2f;

    [SerializeField]
    private Vector2 _speedZoomOffset = new Vector2(1f, 0f);

    [SerializeField]
    private Vector2 _speedZoomOffsetInfluence = new Vector2(1f, 0f);

    [Header("Height Stabilization")]

    [SerializeField]
    private float _hoverFactor = 0.25f;

    [SerializeField]
    private float _heightPredictionTime = 0.16f;

    [SerializeField]
    private float _minFrontHeightAboveSurface = 0.16f;

    [SerializeField]
    private float _hoverHeightAboveSurfaceLimit = 0.4f;

    [Header("Brake")]

    [SerializeField]
    private FloatRange _brakeTorqueRange = new FloatRange(0f, 15f);

    [SerializeField]
    private FloatRange _brakeTorqueSpeedRange = new FloatRange(0f, 3.2f);

    [SerializeField]
    [Tooltip("UNUSED")]
    private FloatRange _brakeDownForce = new FloatRange(0f, 15f);

    [Header("Angle Stabilization")]

    [SerializeField]
    private FloatRange _heightRange = new FloatRange(0.5f, 1f);

    [SerializeField]
    private FloatRange _absAngleChange = new FloatRange(800f, 1200f);

    [SerializeField]
    private FloatRange _angleIgnore = new FloatRange(-12f, 4.5f);

    [SerializeField]
    private FloatRange _angleLimit = new FloatRange(-27f, 19.5f);

    [SerializeField]
    private float _anglePredictionTime = 0.32f;

    [SerializeField]
    private float _impulseFactor = 1f;

    [SerializeField]
    private float _rideBoostTargetAngle = 30f;

    [SerializeField]
    private float _rideBoostTargetAngleDuration = 2f;

    [SerializeField]
    private float _flightBoostTargetAngle = -10f;

    [SerializeField]
    private float _flightBoostTargetAngleDuration = 1.5f;

    [SerializeField]
    private float _flightTargetAngle = -5f;

    [SerializeField]
    private float _jumpTargetAngle = 5f;

    [Header("Wheels")]
    [SerializeField]
    private float _detachWheelFallTroughDelay = 8f;

    [SerializeField]
    private Vector2 _minWheelDetachVelocity = new Vector2(2.25f, 2.25f);

    [SerializeField]
    private Vector2 _maxWheelDetachVelocity = new Vector2(2.75f, 2.75f);

    [Header("Animation")]

    [SerializeField]
    private FloatRange _animationSpeedRefRange = new FloatRange(0f, 2.5f);

    [SerializeField]
    private FloatRange _animationSpeedRange = new FloatRange(0f, 1.5f);

    [Header("Etc")]

    [SerializeField]
    private float _longJumpHalfDuration = 0.5f;

    /// <summary>
    /// Both Vector3 initializers here convert implicitly to Vector2 by dropping z, storing (0,
    /// 0.32) and (0.5, 0.1).
    /// </summary>
    [SerializeField]
    private Vector2 _appearanceOffset = new Vector3(0f, 0.32f);

    [SerializeField]
    private Vector2 _appearanceSampleBox = new Vector3(0.5f, 0.1f);

    /// <summary>
    /// Copies every serialized field into its public counterpart with one plain assignment each, so
    /// the order of lines does not matter. A new tuning value needs both a serialized field and an
    /// assignment here; without the assignment its public field stays at default.
    /// </summary>
    protected override bool CopySerialized()
    {
        this.rollBackDuration = this._rollBackDuration;
        this.stuckDuration = _stuckDuration;

        this.engineVertSpeedLimit = _engineVertSpeedLimit;
        this.engineVertSpeedFreq = _engineVertSpeedFreq;
        this.engineHorSpeedLimit = _engineHorSpeedLimit;
        this.engineHorSpeedFreq = _engineHorSpeedFreq;
        this.engineOffSurfaceMaxFreq = _engineOffSurfaceMaxFreq;
        this.engineOffSurfaceFreqIncSpeed = _engineOffSurfaceFreqIncSpeed;
        this.engineOffSurfaceFreqDecSpeed = _engineOffSurfaceFreqDecSpeed;

        this.normalSpeed = _normalSpeed;
        this.boosterSpeed = _boosterSpeed;
        this.startSpeed = _startSpeed;
        this.startSpeedDelay = _startSpeedDelay;
        this.startSpeedDuration = _startSpeedDuration;
        this.accelerationDuration = _accelerationDuration;

        this.speedZoom = _speedZoom;
        // Copied as is, with no clamping applied here.
        this.speedZoomSmoothness = _speedZoomSmoothness;
        this.speedZoomReliefSpeed = _speedZoomReliefSpeed;
        this.speedZoomOffset = _speedZoomOffset;
        this.speedZoomOffsetInfluence = _speedZoomOffsetInfluence;

        this.hoverFactor = _hoverFactor;
        this.heightPredictionTime = _heightPredictionTime;
        this.minFrontHeightAboveSurface = _minFrontHeightAboveSurface;
        this.hoverHeightAboveSurfaceLimit = _hoverHeightAboveSurfaceLimit;

        this.brakeTorqueRange = _brakeTorqueRange;
        this.brakeTorqueSpeedRange = _brakeTorqueSpeedRange;
        this.brakeDownForce = _brakeDownForce;
        this.heightRange = _heightRange;
        this.absAngleChange = _absAngleChange;
        this.angleIgnore = _angleIgnore;
        this.angleLimit = _angleLimit;
        this.anglePredictionTime = _anglePredictionTime;
        this.impulseFactor = _impulseFactor;
        this.rideBoostTargetAngle = _rideBoostTargetAngle;
        this.rideBoostTargetAngleDuration = _rideBoostTargetAngleDuration;
        this.flightBoostTargetAngle = _flightBoostTargetAngle;
        this.flightBoostTargetAngleDuration = _flightBoostTargetAngleDuration;
        this.flightTargetAngle = _flightTargetAngle;
        this.jumpTargetAngle = _jumpTargetAngle;
        this.detachWheelFallTroughDelay = _detachWheelFallTroughDelay;
        this.minWheelDetachVelocity = _minWheelDetachVelocity;
        this.maxWheelDetachVelocity = _maxWheelDetachVelocity;
        // Copies the reference, so the public field and the serialized one point at the same
        // PhysicsMaterial2D asset.
        this.detachWheelMaterial = _detachWheelMaterial;

        this.animationSpeedRefRange = _animationSpeedRefRange;
        this.animationSpeedRange = _animationSpeedRange;

        this.longJumpHalfDuration = _longJumpHalfDuration;
        this.appearanceOffset = _appearanceOffset;
        this.appearanceSampleBox = _appearanceSampleBox;

        // Always reports success; no value is checked before it is copied.
        return true;
    }
}
