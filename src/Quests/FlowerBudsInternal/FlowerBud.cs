/*
 * A collectable bud that pools itself, sits on a placeholder and, once the taker touches it,
 * reports to the buds manager and flies to the driver. Place parents it to a placeholder and
 * resets its animation. The trigger sets _isTaken, runs the quest item and manager, detaches the
 * bud and starts FollowCoroutine, which moves it in three timed phases. Disabling a bud that is
 * out of the pool recycles it, and OnPush tells the manager the bud is free while the manager
 * still exists.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.FlowerBudsInternal
{
  public class FlowerBud : PoolRecyclable<FlowerBud>
  {
    [SerializeField]
    private Type _type;

    [SerializeField]
    private Collider2D _trigger = null;

    [SerializeField]
    private FlowerBudPreset _preset = null;

    [SerializeField]
    private Animator _animator = null;

    private GameObject _gameObject = null;
    private Transform _transform = null;
    private BaseVehicleController _vehicle = null;
    /// <summary>
    /// Set on the first qualifying contact, so later contacts with the taker don't count the same
    /// bud again.
    /// </summary>
    private bool _isTaken = false;

    private static readonly Vector3 kVector3Zero = Vector3.zero;
    private static readonly Quaternion kQuaternionIdentity = Quaternion.identity;

    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    private static readonly int kPopTriggerHash = Animator.StringToHash("Pop");

    public Type type => _type;

    private void OnDisable()
    {
      // Recycles only a bud not already marked as pooled; OnPush deactivates the object too, which
      // raises OnDisable as well.
      if (!isInPool)
      {
        Recycle();
      }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
      if (!_isTaken && collider.CompareTag("CollectableTaker"))
      {
        _isTaken = true;
        FlowerBudsManager budsManager = FlowerBudsManager.I;
        budsManager.questItem.Perform();
        budsManager.OnTake(this);
        // Detached from its placeholder so the bud moves in world space and is no longer carried
        // by its parent.
        _transform.SetParent(null);
        StartCoroutine(FollowCoroutine());
      }
    }

    public override void OnInstantiate()
    {
      base.OnInstantiate();
      _gameObject = gameObject;
      _transform = transform;
      _vehicle = BaseRaceManager.I.vehicle;
    }

    public override void OnPop()
    {
      base.OnPop();
      _gameObject.SetActive(true);
    }

    public override void OnPush()
    {
      // Skipped once the manager is destroyed, so pushes during teardown don't reach it.
      if (!FlowerBudsManager.isDestroyed)
      {
        FlowerBudsManager.I.OnFree(this);
      }

      _gameObject.SetActive(false);
    }

    public void Place(FlowerBudPlaceholder placeholder)
    {
      _transform.parent = placeholder.transform;
      _transform.localPosition = kVector3Zero;
      _transform.localRotation = kQuaternionIdentity;
      ResetAnimator();
    }

    private IEnumerator FollowCoroutine()
    {
      // Approach phase: each frame covers deltaTime/timeLeft of the remaining gap, so the bud
      // closes in just as time runs out; e.g. timeLeft 0.5, step 0.02 and gap 1 moves it 0.04. The
      // step used is the previous frame's delta, and the loop ends once timeLeft is no larger than
      // that step.
      ChuDriverController driver = _vehicle.chuDriver;
      Transform driverTransform = driver.transform;
      float timeLeft = _preset.followApproachDuration;
      float deltaTime = Time.deltaTime;

      while (timeLeft > deltaTime)
      {
        Vector3 direction = driverTransform.position + _preset.followOffset - _transform.position;
        _transform.position += direction / timeLeft * deltaTime;
        deltaTime = Time.deltaTime;
        timeLeft -= deltaTime;
        yield return null;
      }

      // Pinned phase: deltaTime is reused as an elapsed-time counter, and the bud sits exactly at
      // the offset until followPinnedDuration has passed.
      deltaTime = 0.0f;
      timeLeft = _preset.followPinnedDuration;

      while (deltaTime < timeLeft)
      {
        _transform.position = driverTransform.position + _preset.followOffset;
        deltaTime += Time.deltaTime;
        yield return null;
      }

      // Leave phase: progress falls from 1 toward 0, so the lerp first snaps to the offset and
      // then lets the bud trail further behind; e.g. total 1 and 0.5 left moves it halfway each
      // frame.
      _animator.SetTrigger(kPopTriggerHash);
      timeLeft = _preset.followLeaveDuration;
      deltaTime = timeLeft;
      float frameTime = Time.deltaTime;

      while (deltaTime > frameTime)
      {
        Vector3 offsetPosition = driverTransform.position + _preset.followOffset;
        float progress = deltaTime / timeLeft;
        // Lerping as Vector2 and assigning to a Vector3 sets z to 0.
        _transform.position = Vector2.Lerp(_transform.position, offsetPosition, progress);
        frameTime = Time.deltaTime;
        deltaTime -= frameTime;
        yield return null;
      }
    }

    private void ResetAnimator()
    {
      AnimatorUtility.PlayDefaults(_animator, kIdleStateHash);
      // Toggling enabled after PlayDefaults makes the Animator start over from the idle defaults.
      _animator.enabled = false;
      _animator.enabled = true;
    }
  }
}
