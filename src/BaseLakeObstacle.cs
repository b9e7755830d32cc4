/*
 * A lake obstacle of random length that catches the vehicle and slides it to a stop. Each spawn
 * picks a new length, stretches the visuals, colliders, triggers and segment generator to it, and
 * registers a rain-glow occlusion range that the next push removes. The vehicle body entering the
 * trigger collider starts a coroutine that pins the vehicle vertically and slows it to zero. An
 * invulnerable vehicle instead gets the solid surface to drive over, and a crashed vehicle also
 * gets the solid surface so it can rest on it.
 */
using Obstacles.LakeInternal;
using SC.Math;
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;
using Weather;

public abstract class BaseLakeObstacle : BaseUsualObstacle, IVehicleDamager
{
    protected const float kSpeedThresholdSqr = 0.01f;

    protected static readonly Vector2 kFrozenCameraInfluence = new Vector2(4.0f, 4.0f);

    [SerializeField]
    protected Transform _matterTransform;
    [SerializeField]
    protected BoxCollider2D _triggerCollider;
    [SerializeField]
    protected BoxCollider2D _surfaceCollider;
    [SerializeField]
    protected BoxCollider2D _fakeSurfaceCollider;
    [SerializeField]
    protected BoxCollider2D _cameraZoneCollider;
    [SerializeField]
    protected LakeEffects _effects;
    [SerializeField]
    protected LakeVehicleTrigger _vehicleTrigger;
    [SerializeField]
    protected CompositeSurfaceGenerator _segmentGeneratorProto;
    [SerializeField]
    protected BaseVibrationPreset _vibrationPreset;

    /// <summary>
    /// Cached in OnInstantiate and switched on and off by spawn and push.
    /// </summary>
    protected GameObject _gameObject;
    protected WeatherController _weatherController;

    protected CompositeSurfaceGenerator _segmentGenerator;

    protected Transform _vehicleTransform;
    protected BoxCollider2D _vehicleCollider;

    protected Vector3 _oldVehiclePosition;

    /// <summary>
    /// Set by Reinit on every spawn and used by every sizing step, the freeze coroutine and the
    /// rain occlusion.
    /// </summary>
    protected float _length;
    /// <summary>
    /// Id returned by AddRainOcclusion; RemoveRainOcclusion needs it to drop the same range.
    /// </summary>
    protected int _rainOccluderId;
    /// <summary>
    /// Cleared on spawn and set when the vehicle touching the vehicle trigger is invulnerable.
    /// </summary>
    protected bool _isSafe;

    public abstract DamagerType damagerType { get; }

    protected abstract BaseLakeObstaclePreset preset { get; }

    public override BaseAppliableSegmentGenerator segmentGenerator
    {
        get { return _segmentGenerator; }
    }

    public override float generatorOffset
    {
        // The lake's length is added, so the next segment begins past the lake's far end.
        get { return _generatorOffset + _length; }
    }

    public DamagerGroup damagerGroup
    {
        get { return DamagerGroup.Permanent; }
    }

    /// <summary>
    /// Only a vehicle body that carries a BodyTriggerController starts the freeze; any other
    /// collider is ignored.
    /// </summary>
    protected void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            var body = other.GetComponent<BodyTriggerController>();

            if (null != body)
            {
                var vehicle = body.vehicle;

                Freeze(vehicle);
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        Unsubscribe();
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _gameObject = gameObject;

        _weatherController = BaseRaceManager.I.weatherController;
        // Each lake clones the prototype generator, so reinitialising it for one lake's length
        // does not affect any other lake.
        _segmentGenerator = Instantiate(_segmentGeneratorProto);

        // The vehicle trigger hands back its collider, which Reinit then resizes along with the
        // lake's own colliders.
        _vehicleCollider = _vehicleTrigger.Init(OnVehicleTrigger);

        // Subscribed once here and unsubscribed in OnDestroy, so the handler stays attached while
        // the lake sits in the pool; isInPool is checked in the handler for that reason.
        Subscribe();
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        // Sizing runs first so every collider and trigger already fits the new length when it is
        // enabled below.
        Reinit();

        _isSafe = false;

        _passTrigger.state = true;

        _triggerCollider.enabled = true;

        // A new lake starts with only the fake surface and the freezing trigger; OnVehicleTrigger
        // or a crash can switch to the real surface later.
        _surfaceCollider.enabled = false;
        _fakeSurfaceCollider.enabled = true;

        _vehicleTrigger.state = true;
        _effects.enabled = true;

        _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
        base.OnPush();

        // Pairs with AddRainOcclusion in Reinit, so each spawn and push adds and removes exactly
        // one range.
        RemoveRainOcclusion();

        _passTrigger.state = false;

        _triggerCollider.enabled = false;

        _surfaceCollider.enabled = false;
        _fakeSurfaceCollider.enabled = false;

        _vehicleTrigger.state = false;
        _effects.enabled = false;

        _gameObject.SetActive(false);
    }

    protected virtual void Reinit()
    {
        var preset = this.preset;

        // The new length must be set before AddRainOcclusion, which reads it.
        _length = preset.length.Random();
        AddRainOcclusion();

        var matterScale = _matterTransform.localScale;
        matterScale.x = _length;
        _matterTransform.localScale = matterScale;

        ReinitBoxCollider(_triggerCollider);
        ReinitBoxCollider(_surfaceCollider);
        ReinitBoxCollider(_fakeSurfaceCollider);
        ReinitBoxCollider(_vehicleCollider);

        ReinitWunderCameraZoneCollider(_cameraZoneCollider);

        // The walkable surface is generated shorter than the lake by the preset's shrink amount.
        _segmentGenerator.Reinit(_length - preset.surfaceLengthShrink);

        // Both triggers are moved to the lake's far end.
        ReinitTriggerTransform(_passTrigger.transform);
        ReinitTriggerTransform(_recyclerSlave.transform);
    }

    protected virtual void Freeze(BaseVehicleController vehicle)
    {
        StartCoroutine(VehicleFreezeCoroutine(vehicle));
    }

    /// <summary>
    /// Makes the collider span local x from 0 to _length: with length 8, size.x becomes 8 and
    /// offset.x 4.
    /// </summary>
    protected void ReinitBoxCollider(BoxCollider2D collider)
    {
        var size = collider.size;
        size.x = _length;
        collider.size = size;

        var offset = collider.offset;
        offset.x = _length * 0.5f;
        collider.offset = offset;
    }

    protected void ReinitWunderCameraZoneCollider(BoxCollider2D collider)
    {
        var transform = collider.transform;
        // The camera zone starts at its own local x and ends at the lake end: with length 8 and
        // local x 2, the width is 6 and the offset is 3.
        float fix = _length - transform.localPosition.x;

        var size = collider.size;
        size.x = fix;
        collider.size = size;

        var offset = collider.offset;
        offset.x = fix * 0.5f;
        collider.offset = offset;
    }

    protected void ReinitTriggerTransform(Transform triggerTransform)
    {
        var position = triggerTransform.localPosition;
        position.x = _length;
        triggerTransform.localPosition = position;
    }

    protected IEnumerator VehicleFreezeCoroutine(BaseVehicleController vehicle)
    {
        var preset = this.preset;

        // World x of the lake's far end; the slide distance is capped at 0.05 short of it.
        float endX = transform.position.x + _length;

        var vehicleRigidbody = vehicle.bodyRigidbody;
        var vehicleTransform = vehicle.transform;

        float vehicleX = vehicleTransform.position.x;
        float totalDistance = endX - vehicleX;
        // For example, with a slide distance of 3 and the vehicle 5 units from the end, distance
        // stays 3; 1 unit from the end, it becomes 0.95.
        float distance = Mathf.Min(preset.vehicleSlideDistance, totalDistance - 0.05f);

        float startSpeed = vehicleRigidbody.velocity.x;
        float speed = startSpeed;

        // Vertical movement and rotation are locked so the vehicle slides only horizontally.
        vehicleRigidbody.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;

        vehicle.cameraController.SetVehicle(preset.cameraFollowerInfluence, preset.cameraFollowerDuration);

        _effects.Run(vehicleTransform);

        // With distance 3 and start speed 6, the slide lasts 0.5 s, during which speed drops
        // linearly from 6 to 0.
        float time = distance / startSpeed;
        float startTime = Time.time;
        float endTime = startTime + time;

        while (Time.time <= endTime)
        {
            // Velocity is written after each physics step so the rigidbody keeps the decelerating
            // speed.
            yield return new WaitForFixedUpdate();

            speed = MathExt.LerpClamp(Time.time, startTime, endTime, startSpeed, 0.0f);

            Vector2 velocity = vehicleRigidbody.velocity;
            velocity = new Vector2(speed, 0.0f);
            vehicleRigidbody.velocity = velocity;
        }

        // At the end every axis is frozen and velocity is cleared, which leaves the vehicle stuck
        // in the lake.
        vehicleRigidbody.constraints = RigidbodyConstraints2D.FreezeAll;

        vehicleRigidbody.velocity = Vector2.zero;

        _effects.Stop();
    }

    protected void AddRainOcclusion()
    {
        var position = (Vector2)_matterTransform.position;
        float minX = position.x;
        float maxX = minX + _length;

        // The occluded range covers the lake's horizontal extent at the height of its matter
        // transform.
        _rainOccluderId = _weatherController.rainGlowOcclusion.AddRange(minX, maxX, position.y);
    }

    protected void RemoveRainOcclusion()
    {
        _weatherController.rainGlowOcclusion.RemoveRange(_rainOccluderId);
    }

    protected void Vibrate()
    {
        if (null != _vibrationPreset)
        {
            VibrationHelper.Vibrate(_vibrationPreset, true);
        }
    }

    /// <summary>
    /// An invulnerable vehicle gets the solid surface and no freezing trigger, so it drives across;
    /// otherwise the trigger stays armed and the surface stays off.
    /// </summary>
    protected void OnVehicleTrigger(BaseVehicleController vehicle)
    {
        bool isInvulnerable = vehicle.isInvulnerable;

        _surfaceCollider.enabled = isInvulnerable;

        _triggerCollider.enabled = !isInvulnerable;

        _isSafe = isInvulnerable;
    }

    protected void OnVehicleStateChanged(VehicleState state)
    {
        // Lakes in the pool are skipped because every instance stays subscribed.
        if (!isInPool && state == VehicleState.Crashed)
        {
            _vehicleTrigger.state = false;

            _triggerCollider.enabled = false;
            _surfaceCollider.enabled = true;
        }
    }

    protected void Subscribe()
    {
        BaseRaceManager.I.vehicle.onStateChanged += OnVehicleStateChanged;
    }

    protected void Unsubscribe()
    {
        // Skipped when the race manager is already destroyed, since its vehicle event can no
        // longer be reached.
        if (!BaseRaceManager.isDestroyed)
        {
            BaseRaceManager.I.vehicle.onStateChanged -= OnVehicleStateChanged;
        }
    }
}
