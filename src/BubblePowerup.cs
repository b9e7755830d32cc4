/*
 * Catchable bubble that attaches to the vehicle which takes it. A static flag marks that a bubble
 * is in use: it sets this type's spawn weight to zero and is announced through onStateChange. An
 * accepted take subscribes to the vehicle's hits, restarts its engine and starts a coroutine that
 * carries the bubble to the vehicle's bubblePoint and keeps it there. An obstacle hit
 * unsubscribes, then pops the bubble at frame end with the pop sprite turned toward the damager.
 * The pop animation's event stops the coroutine.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

public class BubblePowerup : CatchablePowerup
{
    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    private static readonly int kUseTriggerHash = Animator.StringToHash("Use");
    private static readonly int kPopTriggerHash = Animator.StringToHash("Pop");

    [SerializeField]
    private Animator _animator = default;
    [SerializeField]
    private Transform _poppable = default;
    [SerializeField]
    private BubblePowerupPreset _preset = default;
    
    [Header("Audio")]
    [SerializeField]
    private AudioSource _idleAudio = default;
    [SerializeField]
    private AudioSource _equipAudio = default;
    [SerializeField]
    private AudioSource _loseAudio = default;

    public static event Action<bool> onStateChange;

    /// <summary>
    /// Shared by every bubble, so while one bubble is in use no other bubble is weighted for
    /// spawning.
    /// </summary>
    private static bool _isBeingUsed = false;
    public static bool isBeingUsed => _isBeingUsed;
    public override float probabilityFactor => _isBeingUsed ? 0f : 1f;

    private BaseVehicleController _vehicle;
    private Coroutine _coroutine;

    protected override void SetBasePreset() { _basePreset = _preset; }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Clears the shared flag whenever any bubble is destroyed, not only the one in use.
        _isBeingUsed = false;
    }

    public override SpawnState CanSpawn(BaseSurface surface)
    {
        if (null != surface)
        {
            var type = surface.type;
            if (type == SurfaceType.Bridge)
                return SpawnState.Drop;
        }
        return base.CanSpawn(surface);
    }

    public override void OnPop()
    {
        base.OnPop();
        _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
        base.OnPush();
        _animator.PlayDefaults(kIdleStateHash);
        _gameObject.SetActive(false);
    }

	protected override bool OnTake(BaseCollectableTaker taker)
    {
	    var vehicle = taker.vehicle;
        // A catch while the vehicle is not running, or while gum is in use, pops the bubble on the
        // spot and returns false, so no hint release is reported.
        if (vehicle.state == VehicleState.Running && !Race.Gum.isBeingUsed)
        {
            _vehicle = vehicle;

            _vehicle.onUsualHit += OnVehicleHit;
            _vehicle.RestartEngine();

            // Stops any earlier follow coroutine before starting a new one.
            this.StopCoroutineSafe(ref _coroutine);
            _coroutine = StartCoroutine(FollowVehicle());

            _animator.SetTrigger(kUseTriggerHash);
            _isBeingUsed = true;
            onStateChange.InvokeSafe(true);
            _equipAudio.Play();
            _idleAudio.Play();
            return true;
        }

        Pop(_transform.position);
        return false;
    }

    /// <summary>
    /// Runs in three phases: glide toward bubblePoint for about 0.32 s unless pulling starts, wait
    /// while pulled, then snap to the point every frame until the coroutine is stopped.
    /// </summary>
    private System.Collections.IEnumerator FollowVehicle()
    {
        var deltaTimeLeft = 0.32f;
        var deltaTime = Time.deltaTime;
        var endTransform = _vehicle.bubblePoint;
        while (deltaTimeLeft > deltaTime && !isBeingPulled)
        {
            var delta = endTransform.position - _transform.position;
            // Covers dt/timeLeft of the remaining gap, so the bubble arrives as time runs out; for
            // example, a gap of 1.6 with 0.32 s left and dt 0.02 moves it 0.1.
            _transform.position += delta / deltaTimeLeft * deltaTime;
            deltaTime = Time.deltaTime;
            deltaTimeLeft -= deltaTime;
            yield return null;
        }

        while (isBeingPulled)
            yield return null;

        while (true)
        {
            _transform.position = endTransform.position;
            yield return null;
        }
    }
    
    private void Pop(Vector3 popPosition)
    {
	    // Pop leaves the follow coroutine running; AnimEvent_PopEnd stops it.
	    _isBeingUsed = false;
        _animator.SetTrigger(kPopTriggerHash);
        UpdatePoppableAngle(popPosition);
        onStateChange.InvokeSafe(false);
        _idleAudio.Stop();
        _loseAudio.Play();
    }
    
    private void AnimEvent_PopEnd()
    {
	    this.StopCoroutineSafe(ref _coroutine);
    }

    private void OnVehicleHit(IVehicleDamager damager)
    {
        if (damager.damagerGroup == DamagerGroup.Obstacle)
        {
            // Only obstacle hits pop the bubble, and unsubscribing first gives one pop per take.
            _vehicle.onUsualHit -= OnVehicleHit;
            var popPosition = damager.transform.position;
            // The damager's position is captured now, and the pop runs at frame end.
            this.InvokeFrameEnd(() => { Pop(popPosition); });
        }
    }

    private void UpdatePoppableAngle(Vector3 popPosition)
    {
        var pos = _transform.position;
        var delta = popPosition - pos;
        // Gives the angle from the bubble to the damager in degrees: a damager straight to the
        // right gives 0, and one straight above gives 90.
        var angle = Mathf.Atan2(delta.y, delta.x) * Mathf.Rad2Deg;
        var angles = _poppable.localEulerAngles;
        angles.z = angle;
        _poppable.localEulerAngles = angles;
    }
}
