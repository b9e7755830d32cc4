/*
 * Single-use gum bubble that is shown on the race vehicle and pops when the vehicle hits an
 * obstacle. Spawn checks the vehicle state, hooks the vehicle's hit event and starts a coroutine
 * that carries the gum from the driver's mouth to the bubble point and then keeps it there. A hit
 * from an obstacle unhooks the event and defers the pop to the end of the frame. The pop plays
 * effects, aims the pop graphic toward the hit and raises the static state event. One static flag,
 * shared by all instances, tells other code whether any gum is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

namespace Race {
  public class Gum : PoolRecyclable<Gum>, ISnowfaceExciter {
    #region Static members
    /// <summary>
    /// Raised with true when a gum is used and with false when it pops; GumManager listens to
    /// re-enable its UI.
    /// </summary>
    public static event Action<bool> onStateChange;

    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    private static readonly int kUseTriggerHash = Animator.StringToHash("Use");
    private static readonly int kPopTriggerHash = Animator.StringToHash("Pop");

    /// <summary>
    /// Static, so it reflects any gum in the scene; OnDestroy clears it so it does not outlive the
    /// scene.
    /// </summary>
    private static bool _isBeingUsed = false;
    public static bool isBeingUsed { get { return _isBeingUsed; } }
    #endregion

    #region Fields
    [SerializeField] private Animator _animator = null;
    [SerializeField] private Transform _poppable = null;
    [SerializeField] private GumPreset _preset = null;
    [SerializeField] private SimpleAchievement _useAch = null;

    [Header("Audio")]
    [SerializeField] private AudioSource _idleAudio = null;
    [SerializeField] private AudioSource _equipAudio = null;
    [SerializeField] private AudioSource _loseAudio = null;

    private GameObject _gameObject = null;
    private Transform _transform = null;

    private BaseVehicleController _vehicle = null;

    private Coroutine _coroutine = null;
    #endregion

    #region Native methods
    private void OnDestroy() {
      _isBeingUsed = false;
    }
    #endregion

    #region PoolRecyclable implementation
    public override void OnInstantiate() {
      base.OnInstantiate();

      _gameObject = gameObject;
      _transform = transform;
    }

    public override void OnPush() {
      // Resets the animator to Idle before hiding, so a gum popped from the pool again starts from
      // the idle pose.
      AnimatorUtility.PlayDefaults(_animator, kIdleStateHash, float.NegativeInfinity, -1);

      _gameObject.SetActive(false);
    }

    public override void OnPop() {
      base.OnPop();

      _gameObject.SetActive(true);
    }
    #endregion

    #region ISnowfaceExciter implementation
    public SnowfaceType snowfaceType { get { return SnowfaceType.Gum; } }
    #endregion

    #region Public methods
    public bool Spawn() {
      BaseVehicleController vehicle = UnitySemiSingleton<BaseRaceManager>.I.vehicle;
      VehicleState vehicleState = vehicle.state;

      // Gum is used only while the vehicle is Normal or Crashed_Alive; in any other state it
      // returns false and nothing is hooked.
      if (vehicleState == VehicleState.Normal || vehicleState == VehicleState.Crashed_Alive) {
        _vehicle = vehicle;

        _vehicle.onUsualHit += OnVehicleHit;

        _vehicle.RestartEngine();

        // Stopped first so a restarted gum never runs two follow coroutines at once.
        CoroutineUtility.StopCoroutineSafe(this, ref _coroutine);

        _coroutine = StartCoroutine(BlowAndFollow());

        _animator.SetTrigger(kUseTriggerHash);

        _isBeingUsed = true;

        DelegateUtility.InvokeSafe(onStateChange, true);

        _idleAudio.Play();
        _equipAudio.Play();

        _useAch.Trigger();

        return true;
      }

      return false;
    }
    #endregion

    #region Private methods
    /// <summary>
    /// Holds at the driver's gum point for the preset delay, then lerps to the bubble point over
    /// the duration, then follows it until stopped. Both endpoints are re-read each frame, so the
    /// motion tracks the moving vehicle. Example: with a duration of 0.5, at time 0.25 the ratio is
    /// 0.5 and the gum sits midway.
    /// </summary>
    private IEnumerator BlowAndFollow() {
      Transform startTransform = _vehicle.broDriver.gumPoint;
      Transform endTransform = _vehicle.bubblePoint;

      float time = 0.0f;
      float delay = _preset.blowShiftDelay;

      while (time < delay) {
        _transform.position = startTransform.position;

        time += Time.deltaTime;
        yield return null;
      }

      time = 0.0f;

      float duration = _preset.blowShiftDuration;

      while (time < duration) {
        float ratio = time / duration;

        Vector3 position = Vector3.Lerp(startTransform.position, endTransform.position, ratio);

        _transform.position = position;

        time += Time.deltaTime;
        yield return null;
      }

      // Never ends by itself; AnimEvent_PopEnd stops it once the pop animation finishes.
      while (true) {
        _transform.position = endTransform.position;
        yield return null;
      }
    }

    /// <summary>
    /// The shared flag is cleared before the state event is raised, so listeners that check
    /// isBeingUsed already see the gum as gone.
    /// </summary>
    private void Pop(Vector3 popPosition) {
      _isBeingUsed = false;

      _idleAudio.Stop();
      _loseAudio.Play();

      _vehicle.ExciteSnowface(this);

      _animator.SetTrigger(kPopTriggerHash);
      UpdatePoppableAngle(popPosition);

      DelegateUtility.InvokeSafe(onStateChange, false);
    }

    private void AnimEvent_PopEnd() {
      CoroutineUtility.StopCoroutineSafe(this, ref _coroutine);
    }

    /// <summary>
    /// Only obstacle hits pop the gum. The handler unhooks itself at once so further hits in the
    /// same frame cannot queue a second pop. The hit position is captured now, before the deferred
    /// call runs.
    /// </summary>
    private void OnVehicleHit(IVehicleDamager damager) {
      if (damager.damagerGroup == DamagerGroup.Obstacle) {
        _vehicle.onUsualHit -= OnVehicleHit;
        Vector3 popPosition = damager.transform.position;
        CoroutineUtility.InvokeFrameEnd(this, () => { Pop(popPosition); });
      }
    }

    /// <summary>
    /// Turns the pop graphic to face the hit point. Example: a hit one unit right and one unit up
    /// gives Atan2(1, 1) = 45 degrees.
    /// </summary>
    private void UpdatePoppableAngle(Vector3 popPosition) {
      Vector3 position = _transform.position;
      Vector3 direction = popPosition - position;
      float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

      Vector3 angles = _poppable.localEulerAngles;
      angles.z = angle;

      _poppable.localEulerAngles = angles;
    }
    #endregion
  }
}
