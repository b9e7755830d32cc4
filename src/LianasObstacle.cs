/*
 * A liana patch that catches a vehicle body entering its trigger and lifts it out if it gets
 * stuck. On capture, the vehicle's target speed and jump factors are tweened down to zero, the
 * camera is retargeted and flight is disabled. Release tweens the speed back to 1 and restores the
 * jump factor. While the vehicle stays captured, Update slows both tweens during a speed boost. If
 * the vehicle comes to rest, a coroutine waits, attaches a joint and pulls it up while raising the
 * lianas, then turns on the damager. OnPush undoes the pull-up and restores the default drag.
 */
using UnityEngine;
using DALRITRO.Utilities;
using DG.Tweening;


public class LianasObstacle : BaseUsualObstacle
{
    /// <summary>
    /// Used by OnPush to put the lianas root back to its rest position after a pull-up has moved
    /// it.
    /// </summary>
    static readonly Vector3 kVector3Zero = Vector3.zero;

    [SerializeField] LianasInternal.LianasPreset _preset = default;

    [SerializeField] LianasInternal.LianasDamager _damager = default;
    [SerializeField] LianasInternal.LianasVehicleTrigger _vehicleTrigger = default;
    [SerializeField] Collider2D _triggerCollider = default;

    [SerializeField] AreaEffector2D _viscosity = default;
    [SerializeField] LianasInternal.LianasFlowersController _flowersController = default;
    [SerializeField] BaseAudioClipPlayer _rustleAudio = default;

    [Header("PullUp")]
    [SerializeField] Transform _lianasRoot = default;
    [SerializeField] GameObject _pullUp = default;
    [SerializeField] AnchoredJoint2D _pullJoint = default;
    [SerializeField] Transform _puller = default;
    [SerializeField] Transform _hinge = default;

    GameObject _gameObject;
    Collider2D _viscosityCollider;

    Coroutine _stuckCoroutine;
    Tween _speedFactorTween;
    Tween _jumpFactorTween;

    LianasInternal.LianasThread[] _threads;
    /// <summary>
    /// Set on capture and cleared on release. Update only rescales tweens while this is non-null.
    /// </summary>
    BaseVehicleController _capturedVehicle;

    float _prevJumpFactor;
    float _defaultViscosityDrag;
    float _defaultViscosityAngularDrag;

    /// <summary>
    /// Makes the rustle sound play once per spawn however many threads report contact.
    /// </summary>
    bool _isLianaTriggered;


    public override UsualObstacleType type { get { return UsualObstacleType.Lianas; } }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            var bodyTrigger = other.GetComponent<BodyTriggerController>();
            if (null != bodyTrigger)
            {
                var vehicle = bodyTrigger.vehicle;

                CaptureVehicle(vehicle);
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            var bodyTrigger = other.GetComponent<BodyTriggerController>();
            if (null != bodyTrigger)
            {
                var vehicle = bodyTrigger.vehicle;

                ReleaseVehicle(vehicle);
            }
        }
    }

    void Update()
    {
        if (_capturedVehicle != null)
        {
            var condition = _capturedVehicle.condition;
            // During a speed boost both tweens play at 1/boostedDurationFactor speed. For example,
            // a factor of 2 gives timeScale 0.5, so the slow-down takes twice as long.
            float factor = condition.isSpeedBoosted ? 1f/_preset.boostedDurationFactor : 1f;

            if (_jumpFactorTween != null)
                _jumpFactorTween.timeScale = factor;

            if (_speedFactorTween != null)
                _speedFactorTween.timeScale = factor;
        }
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _gameObject = gameObject;
        _viscosityCollider = _viscosity.GetComponent<Collider2D>();
        // The default drag values are kept so that OnPush can undo the higher drag that
        // PullUpCoroutine applies.
        _defaultViscosityDrag = _viscosity.drag;
        _defaultViscosityAngularDrag = _viscosity.angularDrag;

        _pullUp.SetActive(false);

        _vehicleTrigger.Init(OnVehicleTrigger);

        InitThreads();
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        _isLianaTriggered = false;
        // The damager stays off from spawn until PullUpCoroutine enables it after failDelay.
        _damager.state = false;
        _flowersController.Randomize();
    }

    public override void OnPop()
    {
        base.OnPop();

        _gameObject.SetActive(true);
        // Threads cleared in OnPush are rebuilt each time the obstacle leaves the pool.
        RefreshThreads();
    }

    public override void OnPush()
    {
        base.OnPush();

        ClearThreads();

        // These steps undo a pull-up: the lianas drop back, the rig is hidden, the joint lets go
        // of the vehicle, and the drag returns to the values saved in OnInstantiate.
        _lianasRoot.localPosition = kVector3Zero;

        _pullUp.SetActive(false);
        _pullJoint.connectedBody = null;
        _viscosity.drag = _defaultViscosityDrag;
        _viscosity.angularDrag = _defaultViscosityAngularDrag;

        _gameObject.SetActive(false);
    }


    void CaptureVehicle(BaseVehicleController vehicle)
    {
        var body = vehicle.bodyRigidbody;

        // Killing the running tween first stops a release tween and this capture tween from both
        // writing targetSpeedFactor.
        _speedFactorTween.KillSafe();
        _speedFactorTween = DOTween.To(() => vehicle.targetSpeedFactor, (x) => { vehicle.targetSpeedFactor = x; }, 0f, _preset.slowDownDuration);

        // The jump factor is saved before it is tweened to zero so that ReleaseVehicle can restore
        // it.
        _prevJumpFactor = vehicle.jumpFactor;
        _jumpFactorTween.KillSafe();
        _jumpFactorTween = DOTween.To(() => vehicle.jumpFactor, (x) => { vehicle.jumpFactor = x; }, 0f, _preset.jumpDownDuration);

        vehicle.cameraController.SetVehicle(_preset.cameraFollowerInfluence, _preset.cameraFollowerInDuration);

        var condition = vehicle.condition;
        condition.isFlyable = false;
        vehicle.condition = condition;

        // Each capture restarts the stuck check with the new vehicle and body.
        CoroutineUtility.StopCoroutineSafe(this, ref _stuckCoroutine);
        _stuckCoroutine = StartCoroutine(CheckStuckCoroutine(vehicle, body));

        _capturedVehicle = vehicle;
    }

    void ReleaseVehicle(BaseVehicleController vehicle)
    {
        _speedFactorTween.KillSafe();
        _speedFactorTween = DOTween.To(() => vehicle.targetSpeedFactor, (x) => { vehicle.targetSpeedFactor = x; }, 1f, _preset.speedUpDuration);

        _jumpFactorTween.KillSafe();
        // The jump factor snaps back to the saved value, while the speed eases back to 1 over
        // speedUpDuration.
        vehicle.jumpFactor = _prevJumpFactor;

        vehicle.cameraController.UnsetVehicle(_preset.cameraFollowerOutDuration);

        var condition = vehicle.condition;
        condition.isFlyable = true;
        vehicle.condition = condition;

        // Stopping the stuck check here also cancels a pull-up that has not started yet, because
        // PullUpCoroutine runs nested inside that coroutine.
        CoroutineUtility.StopCoroutineSafe(this, ref _stuckCoroutine);
        _capturedVehicle = null;
    }

    System.Collections.IEnumerator CheckStuckCoroutine(BaseVehicleController vehicle, Rigidbody2D vehicleBody)
    {
        float sqrSpeed = float.MaxValue;
        do
        {
            // Squared speed is sampled each frame, and the loop ends once it is at most 0.01,
            // which is a speed of 0.1. For example, a velocity of (0.05, 0.05) gives 0.005 and
            // ends the wait. The do-while overwrites the float.MaxValue start before the first
            // check.
            sqrSpeed = vehicleBody.velocity.sqrMagnitude;

            yield return null;
        }
        while (sqrSpeed > 0.01f);

        yield return new WaitForSeconds(_preset.pullDelay);

        yield return PullUpCoroutine(vehicle, vehicleBody);
    }

    System.Collections.IEnumerator PullUpCoroutine(BaseVehicleController vehicle, Rigidbody2D vehicleBody)
    {
        var vehiclePosition = (Vector2)vehicleBody.transform.position;
        vehiclePosition += _preset.pullAttachmentOffset;

        // The hinge and puller both start at the vehicle position plus the attachment offset.
        _hinge.position = vehiclePosition;
        _puller.position = vehiclePosition;

        _pullJoint.connectedBody = vehicleBody;
        // Auto-configure stays on while the rig is activated and is switched off right after. The
        // connected anchor is set from the current placement and then held fixed as the puller
        // moves.
        _pullJoint.autoConfigureConnectedAnchor = true;

        _pullUp.SetActive(true);
        _pullJoint.autoConfigureConnectedAnchor = false;

        float height = _preset.pullHeight;
        // The puller rises by pullHeight above the vehicle while the lianas root rises by a share
        // of it. For example, a height of 3 with a factor of 0.5 moves the lianas to local y 1.5.
        float lianasHeight = height * _preset.pullLianasHeightFactor;

        var nextPosition = (Vector2)_transform.position;
        // The puller's target takes x from the obstacle's own transform and y from the vehicle
        // height plus pullHeight.
        nextPosition.y = vehiclePosition.y + height;

        float duration = _preset.pullDuration;
        var xCurve = _preset.pullXCurve;
        var yCurve = _preset.pullYCurve;
        var lianasCurve = _preset.pullLianasCurve;

        var puller = _puller;
        var lianas = _lianasRoot;

        var xTween = puller.DOMoveX(nextPosition.x, duration).SetEase(xCurve);
        var yTween = puller.DOMoveY(nextPosition.y, duration).SetEase(yCurve);
        var lTween = lianas.DOLocalMoveY(lianasHeight, duration).SetEase(lianasCurve);

        // All three tweens are inserted at time 0, so they run in parallel over the same duration,
        // each with its own curve.
        var pullTween = DOTween.Sequence();
        pullTween.Insert(0f, xTween);
        pullTween.Insert(0f, yTween);
        pullTween.Insert(0f, lTween);

        _viscosity.drag = _preset.pullViscosityLinearDrag;
        _viscosity.angularDrag = _preset.pullViscosityAngularDrag;

        var condition = vehicle.condition;
        // For the rest of the pull the vehicle has no stabilisation, control or riding.
        condition.stabilizationMode = VehicleCondition.StabilizationMode.None;
        condition.isControllable = false;
        condition.isRidable = false;
        vehicle.condition = condition;

        yield return new WaitForSeconds(_preset.failDelay);

        // The damager turns on after failDelay, counted from the start of the pull.
        _damager.state = true;
    }

    void ClearThreads()
    {
        for (int i = 0, n = _threads.Length; i < n; ++i)
            _threads[i].Clear();
    }

    void RefreshThreads()
    {
        for (int i = 0, n = _threads.Length; i < n; ++i)
            _threads[i].Refresh();
    }

    void InitThreads()
    {
        var prefab = _preset.lianaPrefab;

        // The thread count equals the number of placeholders found under this object. Each
        // placeholder is swapped for a prefab instance with the same position, rotation and
        // parent, and then destroyed.
        var placeholders = GetComponentsInChildren<LianasInternal.LianaThreadPlaceholder>();
        int n = placeholders.Length;

        _threads = new LianasInternal.LianasThread[n];
        for (int i = 0; i < n; ++i)
        {
            var placemen = placeholders[i].transform;
            var parent = placemen.parent;

            var thread = Instantiate(prefab, placemen.position, placemen.rotation, parent);
            thread.Init(_preset, OnLianaTrigger);

            _threads[i] = thread;
            Destroy(placemen.gameObject);
        }
    }

    void OnVehicleTrigger(BaseVehicleController vehicle)
    {
        bool isInvulnerable = vehicle.isInvulnerable;

        // An invulnerable vehicle finds both the capture trigger and the viscosity area switched
        // off, so it passes with no capture and no drag. A vulnerable vehicle switches them back
        // on.
        _triggerCollider.enabled = !isInvulnerable;
        _viscosityCollider.enabled = !isInvulnerable;
    }

    void OnLianaTrigger()
    {
        if (!_isLianaTriggered)
        {
            _isLianaTriggered = true;
            _rustleAudio.Play();
        }
    }
}
