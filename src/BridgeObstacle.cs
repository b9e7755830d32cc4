/*
 * Builds a pooled rope bridge obstacle that collapses when a vulnerable vehicle enters its
 * trigger. OnSpawn snaps x to the preset step. Reinit then derives arc geometry from the preset
 * length, resizes the trigger, damager, surface and camera-zone colliders, and lays pooled bars
 * along a circular arc with pillars at its ends and ropes to the outer bars. A trigger hit starts
 * a coroutine that drops bars left to right, sweeps a fall sound across the span and steers the
 * camera. Events are subscribed once in OnInstantiate and kept while pooled; OnPush returns bars
 * and ropes and deactivates the object.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Obstacles.BridgeInternal;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

public class BridgeObstacle : BaseUsualObstacle
{
    /// <summary>
    /// Seconds between a Passing or Drifting vehicle state and enabling the back camera zone, after
    /// the down zone has already been switched off.
    /// </summary>
    private const float kCameraBackZoneDelay = 0.1f;

    [SerializeField]
    private BridgePillar _leftPillar = null;
    [SerializeField]
    private BridgePillar _rightPillar = null;
    [SerializeField]
    private Transform _barRoot = null;
    [SerializeField]
    private Transform _ropeRoot = null;
    [SerializeField]
    private Transform _bridgeFallCameraTarget = null;
    [SerializeField]
    private BridgeAbyssDamager _damager = null;
    [SerializeField]
    private BridgeCliff _cliff = null;
    [SerializeField]
    private BridgeVehicleTrigger _vehicleTrigger = null;
    [SerializeField]
    private BoxCollider2D _fakeSurfaceCollider = null;
    [SerializeField]
    private WunderCameraZone _cameraBackZone = null;
    [SerializeField]
    private WunderCameraZone _cameraDownZone = null;
    [SerializeField]
    private CompositeSurfaceGenerator _segmentGeneratorProto = null;
    [SerializeField]
    private BridgeObstaclePreset _preset = null;

    [Header("Audio")]
    [SerializeField]
    private AudioSource _fallAudio = null;
    [SerializeField]
    private AudioSource _idleAudio = null;
    [SerializeField]
    private WunderCameraZone _idleAudioZone = null;

    /// <summary>
    /// Bars placed for the current spawn, ordered left to right; FallCoroutine drops them in this
    /// order and rope construction indexes into it.
    /// </summary>
    private List<BridgeBar> _bars = null;
    private ComponentPool<BridgeBar> _barPool = null;
    /// <summary>
    /// Sized in InitPools for both rope sides; PushRopesToPool walks this pool's whole list rather
    /// than only the ropes that were placed.
    /// </summary>
    private ComponentPool<BridgeRope> _ropePool = null;
    private CompositeSurfaceGenerator _segmentGenerator = null;
    private BoxCollider2D _cameraDownZoneCollider = null;
    private WunderCamera _camera = null;
    private WunderCameraFollower _cameraFollower = null;
    private BaseFollowerTarget _bridgeFallTarget = null;
    private Coroutine _fallCoroutine = null;
    private Coroutine _idleAudioCoroutine = null;
    private BoxCollider2D _idleAudioZoneCollider = null;
    private Transform _idleAudioTransform = null;
    private Transform _fallAudioTransform = null;
    private Transform _vehicleTransform = null;
    private Vector3 _oldVehiclePosition = Vector3.zero;
    private Tween _fallAudioTween = null;
    /// <summary>
    /// Arc geometry for the current _length, recomputed in Reinit before any collider or bar is
    /// placed.
    /// </summary>
    private Data _data = new Data();
    private float _idleAudioVolume = 0f;
    private float _fallAudioVolume = 0f;
    private float _length = 0f;
    /// <summary>
    /// Set when the bridge starts falling, so OnPassTrigger no longer marks an undefined pass as
    /// Passive.
    /// </summary>
    private bool _isCollapsed = false;

    public override UsualObstacleType type { get { return UsualObstacleType.Bridge; } }
    public override BaseAppliableSegmentGenerator segmentGenerator { get { return _segmentGenerator; } }
    /// <summary>
    /// Adds the bridge length, so the reported offset grows by the span this spawn occupies.
    /// </summary>
    public override float generatorOffset { get { return _generatorOffset + _length; } }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            BodyTriggerController trigger = other.GetComponent<BodyTriggerController>();
            if (null != trigger)
            {
                BaseVehicleController vehicle = trigger.vehicle;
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

        _cameraDownZoneCollider = _cameraDownZone.collider as BoxCollider2D;

        // Authored volumes are captured before any fade changes them; RestoreAudio and
        // StartFallAudio bring the sounds back to these values.
        _fallAudioVolume = _fallAudio.volume;
        _fallAudioTransform = _fallAudio.transform;

        _idleAudioVolume = _idleAudio.volume;
        _idleAudioTransform = _idleAudio.transform;
        _idleAudioZoneCollider = _idleAudioZone.collider as BoxCollider2D;

        // Each bridge owns its own generator copy, because Reinit resizes it on every spawn.
        _segmentGenerator = Instantiate(_segmentGeneratorProto);
        _camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
        _cameraFollower = _camera.follower;

        _cliff.Init(_preset);
        _damager.Init(OnVehicleFall);
        _vehicleTrigger.Init(OnVehicleTrigger);

        // Pools must exist before any spawn; they are sized for the longest preset length, so
        // later spawns draw from a pool of that size.
        InitPools();
        Subscribe();
    }

    public override void OnSpawn(Vector2 point)
    {
        // Snapping happens before base.OnSpawn, so the base class and the built bridge use the
        // same adjusted point.
        CorrectPosition(ref point);

        base.OnSpawn(point);

        Reinit(point);

        // Flags and zones are reset after Reinit so each respawn starts intact, with the back zone
        // off and the down zone on.
        _isCollapsed = false;
        _passTrigger.state = true;
        _vehicleTrigger.state = true;
        _cameraBackZone.state = false;
        _cameraDownZone.state = true;

        _damager.Restore();
        _cliff.Restore();
    }

    public override void OnPush()
    {
        base.OnPush();

        _passTrigger.state = false;
        _vehicleTrigger.state = false;

        // Stops any collapse in progress, so its delayed PushBarsToPool cannot run against the
        // bars of a later spawn.
        CoroutineUtility.StopCoroutineSafe(this, ref _fallCoroutine);
        StopFallAudio();
        PushBarsToPool();
        PushRopesToPool();

        gameObject.SetActive(false);
    }

    /// <summary>
    /// Rounds x up to the next multiple of xPosStep. For example, x 7.3 with step 2 gives
    /// ceil(3.65) = 4, so x becomes 8; values already on the grid stay put.
    /// </summary>
    private void CorrectPosition(ref Vector2 point)
    {
        float xPosStep = _preset.xPosStep;
        point.x = Mathf.CeilToInt(point.x / xPosStep) * xPosStep;
    }

    private void RestoreAudio()
    {
        // Reactivates the object that OnPush deactivated; Unity does not play an AudioSource on an
        // inactive object.
        gameObject.SetActive(true);

        _fallAudioTransform.localPosition = Vector3.zero;
        _idleAudio.volume = _idleAudioVolume;
        _idleAudio.Play();
        _idleAudioTransform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Order matters: _length and _data are set first because every collider resize, the generator
    /// and Construct read them.
    /// </summary>
    private void Reinit(Vector2 point)
    {
        _length = _preset.length;
        _data = CalculateData(_length);

        RestoreAudio();
        ReinitVehicleTrigger();
        ReinitBoxCollider(_damager.collider);
        ReinitBoxCollider(_fakeSurfaceCollider);
        ReinitWunderCameraZoneCollider(_cameraDownZoneCollider);
        ReinitWunderCameraZoneCollider(_idleAudioZoneCollider);
        // The surface is shortened by the preset shrink amount; length 20 with shrink 1 gives a
        // 19-unit generator.
        _segmentGenerator.Reinit(_length - _preset.surfaceLengthShrink);
        Construct(point);
    }

    public override void OnPassTrigger(ObstaclePassTriggerState state)
    {
        // An untouched bridge that has not collapsed counts as passed passively before the base
        // logic evaluates the state.
        if (UsualObstaclePassState.Undefined == _passState && !_isCollapsed)
        {
            _passState = UsualObstaclePassState.Passive;
        }

        base.OnPassTrigger(state);
    }

    private void ReinitVehicleTrigger()
    {
        float zoneOffset = _preset.fallZoneOffset;
        _vehicleTrigger.Reinit(_length, zoneOffset);
    }

    /// <summary>
    /// Stretches the box to _length and centers it at half that, so it spans local x from 0 to
    /// _length; height and y offset are kept.
    /// </summary>
    private void ReinitBoxCollider(BoxCollider2D collider)
    {
        Vector2 size = collider.size;
        size.x = _length;
        collider.size = size;

        Vector2 offset = collider.offset;
        offset.x = _length * 0.5f;
        collider.offset = offset;
    }

    /// <summary>
    /// These zones may start partway along the bridge, so subtracting the collider transform's
    /// local x keeps their right edge at the bridge end. Example: length 20 and local x 5 give
    /// width 15 centered at 7.5, spanning 5 to 20 in the parent.
    /// </summary>
    private void ReinitWunderCameraZoneCollider(BoxCollider2D collider)
    {
        Transform transform = collider.transform;

        float length = _length - transform.localPosition.x;

        Vector2 size = collider.size;
        size.x = length;
        collider.size = size;

        Vector2 offset = collider.offset;
        offset.x = length * 0.5f;
        collider.offset = offset;
    }

    /// <summary>
    /// Runs every frame while the camera is inside the idle audio zone and pins the idle sound to
    /// the camera position; it stops on zone exit or when the bridge falls.
    /// </summary>
    private IEnumerator FollowCameraByIdleAudio()
    {
        WunderCamera camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
        Transform cameraTransform = camera.slave.cameraTransform;

        while (true)
        {
            _idleAudioTransform.position = cameraTransform.position;
            yield return null;
        }
    }

    /// <summary>
    /// Slides the fall sound linearly to the right pillar over bar count × barFallDelay. That is
    /// the same time FallCoroutine takes to release every bar, so the sound follows the collapse
    /// front.
    /// </summary>
    private void MoveFallAudio()
    {
        float xPos = _rightPillar.transform.position.x;
        float duration = _bars.Count * _preset.barFallDelay;
        _fallAudioTween = _fallAudioTransform
            .DOMoveX(xPos, duration)
            .SetEase(Ease.Linear);
    }

    private void OnEnterIdleAudioZone(WunderCamera camera)
    {
        // Stopping first avoids running two follow coroutines when enter fires twice.
        CoroutineUtility.StopCoroutineSafe(this, ref _idleAudioCoroutine);
        _idleAudioCoroutine = StartCoroutine(FollowCameraByIdleAudio());
    }

    private void OnExitIdleAudioZone(WunderCamera camera)
    {
        CoroutineUtility.StopCoroutineSafe(this, ref _idleAudioCoroutine);
    }

    private void OnVehicleStateChanged(VehicleState state)
    {
        // The subscription outlives pooling, so events that arrive while the bridge is pooled are
        // dropped.
        if (isInPool)
        {
            return;
        }

        switch (state)
        {
            case VehicleState.Crashed:
            {
                // A crashed vehicle can no longer trigger the collapse.
                _vehicleTrigger.state = false;
            }
            break;

            case VehicleState.Passing:
            case VehicleState.Drifting:
                // The down zone is switched off at once and the back zone is enabled only after
                // kCameraBackZoneDelay, so the two are never switched on together here.
                _cameraDownZone.state = false;
                CoroutineUtility.Invoke(this, () => { _cameraBackZone.state = true; }, kCameraBackZoneDelay);
                break;
        }
    }

    private void OnVehicleTrigger(BaseVehicleController vehicle)
    {
        // Invulnerable vehicles cross without collapsing the bridge.
        if (!vehicle.isInvulnerable)
        {
            Fall(vehicle);
        }
    }

    private void OnVehicleFall()
    {
    }

    private void StartFallAudio()
    {
        MoveFallAudio();
        AudioSourceUtility.FadeIn(_fallAudio, _preset.fallAudioFadeInDuration, _fallAudioVolume);
    }

    private void StopFallAudio()
    {
        TweenUtility.KillSafe(_fallAudioTween);
        AudioSourceUtility.FadeOut(_fallAudio, _preset.fallAudioFadeOutDuration);
    }

    /// <summary>
    /// Schedules each bar's fall time barFallDelay apart, starting now, then each frame releases
    /// every bar that is due. Bars released in the same frame get growing extra lags of half the
    /// delay, so a long frame still staggers them: with delay 0.1 and a 0.25 s frame, three bars
    /// fall with lags 0, 0.05 and 0.1. After the last bar it fades the sound out, waits two seconds
    /// and returns the bars; ropes stay until OnPush.
    /// </summary>
    private IEnumerator FallCoroutine()
    {
        StartFallAudio();

        int barCount = _bars.Count;
        float barFallDelay = _preset.barFallDelay;
        float barFallTime = Time.timeSinceLevelLoad;

        for (int i = 0; i < barCount; i++)
        {
            BridgeBar bar = _bars[i];
            bar.fallTime = barFallTime;
            barFallTime += barFallDelay;
        }

        int index = 0;
        float microLag = _preset.barFallDelay * 0.5f;

        while (index < barCount)
        {
            float currentMicroLag = 0f;
            float currentTime = Time.timeSinceLevelLoad;

            while (index < barCount)
            {
                BridgeBar bar = _bars[index];

                // Bars are in time order, so the first bar not yet due ends this frame's batch.
                if (bar.fallTime > currentTime)
                {
                    break;
                }

                bar.Fall(currentMicroLag);

                index++;
                currentMicroLag += microLag;
            }

            yield return null;
        }

        StopFallAudio();

        yield return new WaitForSeconds(2f);

        PushBarsToPool();
    }

    private void Fall(BaseVehicleController vehicle)
    {
        _isCollapsed = true;
        // The collapse starts at once: the idle sound fades out and stops following the camera.
        AudioSourceUtility.FadeOut(_idleAudio, _preset.idleAudioFadeOutDuration);
        CoroutineUtility.StopCoroutineSafe(this, ref _idleAudioCoroutine);
        _fallCoroutine = StartCoroutine(FallCoroutine());

        Transform vehicleTransform = vehicle.transform;
        float vehicleXPos = vehicleTransform.position.x;
        // The safe line sits safeZoneOffset before the bridge's right end, measured from the
        // vehicle trigger; trigger x 100, length 20 and offset 3 give 117. A vehicle left of the
        // line gets the danger camera; otherwise the camera follows the vehicle.
        float zoneXPos = _vehicleTrigger.transform.position.x + _length - _preset.safeZoneOffset;

        if (vehicleXPos < zoneXPos)
        {
            MoveCameraDanger();
        }
        else
        {
            MoveCameraSafe(vehicleTransform);
        }
    }

    /// <summary>
    /// Adds the fall target to the camera follower with the danger influence. It then applies
    /// relative zoom zoomOut over zoomOutDuration and, starting at zoomOutDuration plus
    /// zoomKeepDuration, its reciprocal. For example, 1.5 then about 0.667, with the second step
    /// starting at 0.5 + 1 = 1.5 s for those durations.
    /// </summary>
    private void MoveCameraDanger()
    {
        var target = _cameraFollower.AddTarget(_bridgeFallCameraTarget, _preset.dangerCameraFollowerInfluence);
        _cameraFollower.RemoveTarget(target, _preset.dangerCameraFollowerDuration);

        float dangerZoomValue = 1f / _preset.zoomOut;

        float zoomInDuration = _preset.zoomInDuration;
        float zoomOutDuration = _preset.zoomOutDuration;
        float keepDuration = _preset.zoomKeepDuration;
        float keepTime = zoomOutDuration + keepDuration;

        Sequence sequence = DOTween.Sequence();
        sequence.Insert(0f, WunderCameraHelper.DoRelativeZoom(_camera, _preset.zoomOut, zoomOutDuration).tween);
        sequence.Insert(keepTime, WunderCameraHelper.DoRelativeZoom(_camera, dangerZoomValue, zoomInDuration).tween);
    }

    private void MoveCameraSafe(Transform vehicleTransform)
    {
        var target = _cameraFollower.AddTarget(vehicleTransform, _preset.safeCameraFollowerInfluence, _preset.safeCameraFollowerOffset);
        _cameraFollower.RemoveTarget(target, _preset.safeCameraFollowerDuration);
    }

    /// <summary>
    /// Bars are built first because the pillars stand on the first and last bar positions and the
    /// ropes attach to bars.
    /// </summary>
    private void Construct(Vector2 point)
    {
        Vector2 leftPoint, rightPoint;

        ConstructBars(point, out leftPoint, out rightPoint);
        ConstructPillars(leftPoint, rightPoint);
        ConstructRopes();
    }

    private void ConstructBars(Vector2 point, out Vector2 leftPoint, out Vector2 rightPoint)
    {
        leftPoint = Vector2.zero;
        rightPoint = Vector2.zero;

        // The circle center lies midway along the span and radius minus sag above the origin. So
        // the arc ends sit at the origin's height and its lowest point lies height below it.
        Vector2 yPoint = point + _preset.originOffset;
        yPoint.x += _length * 0.5f;
        yPoint.y += _data.radius - _data.height;

        float barVibroFillFactor = _preset.barVibroFillFactor;
        // Every Nth bar vibrates, with N = round(1/factor): factor 0.25 marks bars 0, 4, 8 and so
        // on, and a factor of 0 or less gives -1 and no vibrating bars.
        int barVibroStep = barVibroFillFactor > 0f ? Mathf.RoundToInt(1f / barVibroFillFactor) : -1;
        float angleStep = _data.angle / _data.barCount;
        // Angles start at straight down minus half the arc and step by angle/barCount, so bar 0
        // sits at the left end and the last bar one step short of the right end.
        float angle = -Mathf.PI * 0.5f - _data.angle * 0.5f;

        for (int i = 0, n = _data.barCount; i < n; i++)
        {
            bool isVibro = barVibroStep > 0 && i % barVibroStep == 0;
            BridgeBar newBar = _barPool.Pop();

            float currentAngle = angle + angleStep * i;
            point = yPoint;
            point.x += _data.radius * Mathf.Cos(currentAngle);
            point.y += _data.radius * Mathf.Sin(currentAngle);

            newBar.Spawn(point, _preset, isVibro);
            _bars.Add(newBar);

            if (i == 0)
            {
                leftPoint = point;
            }

            if (n - 1 == i)
            {
                rightPoint = point;
            }
        }
    }

    private void ConstructPillars(Vector2 leftPoint, Vector2 rightPoint)
    {
        _leftPillar.transform.position = leftPoint;
        _rightPillar.transform.position = rightPoint;
    }

    private void ConstructRopes()
    {
        ConstructLeftRopes();
        ConstructRightRopes();
    }

    /// <summary>
    /// Ties ropes from the left pillar to bars in the left fill fraction, walking from the
    /// innermost bar toward the pillar every round(1/ropeFactor) bars. Example: 21 bars, fill 0.4
    /// and ropeFactor 0.5 give 8 bars, step 2 and ropeCount 4, so bars 7, 5, 3 and 1 get normalized
    /// rope positions 0, 0.25, 0.5 and 0.75.
    /// </summary>
    private void ConstructLeftRopes()
    {
        float ropeBarFillFactor = _preset.ropeBarFillFactor;
        int ropeVibroStep = Mathf.RoundToInt(1f / _preset.ropeFactor);
        int halfBarCount = Mathf.FloorToInt(_bars.Count * ropeBarFillFactor);
        int ropeCount = Mathf.CeilToInt(halfBarCount * _preset.ropeFactor);
        int barIndex = halfBarCount - 1;
        int ropeIndex = 0;

        while (barIndex >= 0)
        {
            float normalRopeLength = ropeIndex / (float)ropeCount;
            BridgeBar bar = _bars[barIndex];
            BridgeRope rope = _ropePool.Pop();

            Vector2 leftPoint, rightPoint;
            // The pillar's outputs land in rightPoint then leftPoint here; ConstructRightRopes
            // passes them in the mirrored order for the other pillar.
            _leftPillar.GetPoints(out rightPoint, out leftPoint, normalRopeLength);
            rope.Construct(leftPoint, rightPoint, bar);
            bar.Connect(rope);

            ropeIndex++;
            barIndex -= ropeVibroStep;
        }
    }

    /// <summary>
    /// Mirror of ConstructLeftRopes that starts at the first bar of the right fill fraction and
    /// walks toward the right end; with the same numbers, bars 13, 15, 17 and 19 get positions 0 to
    /// 0.75.
    /// </summary>
    private void ConstructRightRopes()
    {
        float ropeBarFillFactor = _preset.ropeBarFillFactor;
        int ropeVibroStep = Mathf.RoundToInt(1f / _preset.ropeFactor);
        int allBarCount = _bars.Count;
        int halfBarCount = Mathf.FloorToInt(allBarCount * ropeBarFillFactor);
        int ropeCount = Mathf.CeilToInt(halfBarCount * _preset.ropeFactor);
        int barIndex = allBarCount - halfBarCount;
        int ropeIndex = 0;

        while (barIndex < allBarCount)
        {
            float normalRopeLength = ropeIndex / (float)ropeCount;
            BridgeBar bar = _bars[barIndex];
            BridgeRope rope = _ropePool.Pop();

            Vector2 leftPoint, rightPoint;
            _rightPillar.GetPoints(out leftPoint, out rightPoint, normalRopeLength);
            rope.Construct(rightPoint, leftPoint, bar);
            bar.Connect(rope);

            ropeIndex++;
            barIndex += ropeVibroStep;
        }
    }

    /// <summary>
    /// Returns the placed bars and empties the list, so the next Construct starts from zero; a
    /// second call finds the list empty and does nothing.
    /// </summary>
    private void PushBarsToPool()
    {
        for (int i = 0, n = _bars.Count; i < n; i++)
        {
            _bars[i].PushToPool();
        }

        ICollectionUtility.ClearIfNotEmpty(_bars);
    }

    private void PushRopesToPool()
    {
        // Returns early when OnInstantiate has not created the pool yet; otherwise every rope in
        // the pool is told to return, placed or not.
        if (null == _ropePool)
        {
            return;
        }

        List<BridgeRope> ropes = _ropePool.list;

        for (int i = 0, n = ropes.Count; i < n; i++)
        {
            ropes[i].PushToPool();
        }
    }

    private void InitPools()
    {
        // Sized from the longest allowed length plus one bar; the rope count covers both sides'
        // fill fractions, for example 22 × 0.5 × 0.4 × 2 = 8.8, rounded up to 9.
        int barCount = CalculateData(_preset.lengthRange.max).barCount + 1;
        int ropeCount = Mathf.CeilToInt(barCount * _preset.ropeFactor * _preset.ropeBarFillFactor * 2f);

        InitBarPool(barCount);
        InitRopePool(ropeCount);
    }

    private void InitBarPool(int count)
    {
        _barPool = new ComponentPool<BridgeBar>(count, _preset.barPrefab, _barRoot);
        _bars = new List<BridgeBar>(count);
    }

    private void InitRopePool(int count)
    {
        _ropePool = new ComponentPool<BridgeRope>(count, _preset.ropePrefab, _ropeRoot);

        // Ropes receive the preset once here, not on each spawn.
        foreach (BridgeRope rope in _ropePool.list)
        {
            rope.Init(_preset);
        }
    }

    /// <summary>
    /// Treats the bridge as a circular arc with chord length and sag sagging, which must be above
    /// zero. The radius is r = s/2 + l²/(8s), which keeps l/(2r) at most 1, and the angle is
    /// 2·asin(l/(2r)). Bars of barSize cover the arc, rounded up. Example: length 10, sagging 1 and
    /// barSize 0.5 give r = 13, angle ≈ 0.790 rad, arc ≈ 10.26, 21 bars, arcReal 10.5, chordReal ≈
    /// 10.23 and height ≈ 1.
    /// </summary>
    private Data CalculateData(float length)
    {
        Data result = new Data();

        float barSize = _preset.barSize;
        float sagging = _preset.sagging;

        float l = length;
        float lPow2 = l * l;

        float radius = sagging * 0.5f + lPow2 / sagging / 8f;
        float halfChord = l * 0.5f;
        float a = halfChord / radius;
        float angle = 2f * Mathf.Asin(a);

        result.arcExact = radius * angle;
        result.barCount = Mathf.CeilToInt(result.arcExact / barSize);
        result.arcReal = barSize * result.barCount;
        result.chordReal = result.arcReal * a * 2f / angle;
        result.height = radius * (1 - Mathf.Cos(angle * 0.5f));
        result.radius = radius;
        result.angle = angle;

        return result;
    }

    private void Subscribe()
    {
        // Subscribed once per instance; Unsubscribe, called on destroy, detaches these handlers
        // again.
        UnitySemiSingleton<BaseRaceManager>.I.vehicle.onStateChanged += OnVehicleStateChanged;

        _idleAudioZone.onEnter += OnEnterIdleAudioZone;
        _idleAudioZone.onExit += OnExitIdleAudioZone;
    }

    private void Unsubscribe()
    {
        // The race manager may already be destroyed during teardown, so its vehicle is only
        // touched while it exists.
        if (!UnitySemiSingleton<BaseRaceManager>.isDestroyed)
        {
            UnitySemiSingleton<BaseRaceManager>.I.vehicle.onStateChanged -= OnVehicleStateChanged;
        }

        _idleAudioZone.onEnter -= OnEnterIdleAudioZone;
        _idleAudioZone.onExit -= OnExitIdleAudioZone;
    }

    /// <summary>
    /// Arc geometry from CalculateData: circle radius, arc angle in radians, sag height, the exact
    /// and bar-rounded arc lengths, the rounded chord and the bar count.
    /// </summary>
    private struct Data
    {
        public float radius;
        public float angle;
        public float height;
        public float arcExact;
        public float arcReal;
        public float chordReal;
        public int barCount;
    }
}
