/*
 * A hare that startles, runs right and is either caught by the vehicle or escapes off screen. Run
 * starts two coroutines: RunCoroutine steps through Worried and Running, while VisibilityCoroutine
 * sets Hidden once the hare passes the camera's right edge. Meanwhile the vehicle trigger sets
 * Escaping and throws the carrot. HandleState settles whichever end state stopped the run. Init
 * must come before Run, and Restore stops both coroutines and returns everything to a calm, frozen
 * start.
 */
using System;
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.HareCarrotInternal
{
  public class Hare : MonoBehaviour
  {
    private enum State
    {
      Calm,
      Worried,
      Running,
      Escaping,
      Hidden
    }

    [SerializeField] private Animator _animator = null;

    [SerializeField] private Rigidbody2D _body = null;

    [SerializeField] private CircleCollider2D _collider = null;

    [SerializeField] private Transform _rotationRoot = null;
    [SerializeField] private Transform _positionRoot = null;
    [SerializeField] private RandomAudioClipPlayer _screamPlayer = null;

    [SerializeField] private HareCarrot _carrot = null;

    [SerializeField] private HareVehicleTrigger _vehicleTrigger = null;

    private Transform _transform = null;
    private HareCarrotQuest _owner = null;
    private HareCarrotPreset _preset = null;
    private WunderCameraAnchors _cameraAnchors = null;

    private Coroutine _runCoroutine = null;
    private Coroutine _visibilityCoroutine = null;

    private State _state = State.Calm;

    private Action _onSuccessfulEscape = null;

    private static readonly Quaternion kQuaternionIdentity = Quaternion.identity;
    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    private static readonly int kRunTriggerHash = Animator.StringToHash("Run");
    private static readonly int kEscapeTriggerHash = Animator.StringToHash("Escape");

    public void Init(HareCarrotQuest owner, HareCarrotPreset preset, Action onSuccessfulEscape)
    {
      _owner = owner;
      _preset = preset;
      _onSuccessfulEscape = onSuccessfulEscape;
      _transform = transform;
      _cameraAnchors = UnitySemiSingleton<BaseRaceManager>.I.camera.anchors;
      _carrot.Init(preset);
      _vehicleTrigger.Init(OnVehicleCallback);
      _vehicleTrigger.state = false;

      // Moves the position root down by the collider radius, e.g. radius 0.5 puts it at y -0.5.
      float colliderOffsetY = -_collider.radius;
      _positionRoot.localPosition = new Vector3(0.0f, colliderOffsetY);
    }

    public void Restore()
    {
      _body.constraints = RigidbodyConstraints2D.FreezeAll;
      _state = State.Calm;
      _animator.Play(kIdleStateHash);
      _vehicleTrigger.state = false;
      // Both coroutines are stopped so a run from earlier can't change _state after the reset.
      CoroutineUtility.StopCoroutineSafe(this, ref _runCoroutine);
      CoroutineUtility.StopCoroutineSafe(this, ref _visibilityCoroutine);
      _transform.localPosition = Vector3.zero;
      _transform.localRotation = kQuaternionIdentity;
      _rotationRoot.localRotation = kQuaternionIdentity;
      _carrot.Restore();
    }

    public void Run(float speed)
    {
      // Set before the coroutine starts, so RunCoroutine skips its Calm wait on the first frame.
      _state = State.Worried;
      _runCoroutine = StartCoroutine(RunCoroutine(speed));
      _visibilityCoroutine = StartCoroutine(VisibilityCoroutine());
      _vehicleTrigger.state = true;
    }

    private IEnumerator RunCoroutine(float speed)
    {
      _body.constraints = RigidbodyConstraints2D.FreezeAll;

      while (State.Calm == _state)
      {
        yield return null;
      }

      _animator.SetTrigger(kRunTriggerHash);
      _screamPlayer.Play();

      // Waits here until AnimEvent_ReactEnd sets Running, or the vehicle or the screen edge ends
      // the run first.
      while (State.Worried == _state)
      {
        yield return null;
      }

      // Unfrozen only now so the hare stays in place through the reaction.
      _body.constraints = RigidbodyConstraints2D.None;

      while (State.Running == _state)
      {
        // Only x is forced, so y keeps what physics gives it, such as falling under gravity.
        Vector2 velocity = _body.velocity;
        velocity.x = speed;
        _body.velocity = velocity;
        // Keeps the visual upright even though the body may rotate.
        _rotationRoot.rotation = Quaternion.identity;

        yield return null;
      }

      // Reached when the state leaves Running, or skips it from Worried; states other than
      // Escaping and Hidden do nothing here.
      HandleState();
    }

    private void HandleState()
    {
      switch (_state)
      {
        case State.Escaping:
        {
          Stop();
          _animator.SetTrigger(kEscapeTriggerHash);
          _screamPlayer.Play();
          break;
        }
        case State.Hidden:
        {
          Stop();
          // The owner is recycled before the escape callback runs.
          _owner.Recycle();
          _onSuccessfulEscape.InvokeSafe();
          break;
        }
      }
    }

    private void Stop()
    {
      _vehicleTrigger.state = false;
      _rotationRoot.rotation = kQuaternionIdentity;
      _body.velocity = Vector2.zero;
      _body.constraints = RigidbodyConstraints2D.FreezeAll;
    }

    private IEnumerator VisibilityCoroutine()
    {
      while (true)
      {
        // Hidden once x reaches the camera's right anchor plus screenEdgeOffset; e.g. anchor 10
        // and offset 1.5 trigger at x 11.5.
        if (_transform.position.x >= _cameraAnchors[WunderCamera.Anchor.Right].x + _preset.screenEdgeOffset)
        {
          _state = State.Hidden;
          yield break;
        }

        yield return null;
      }
    }

    private void OnVehicleCallback()
    {
      _state = State.Escaping;
      // Disabled at once so a single contact throws the carrot and performs the quest only once.
      _vehicleTrigger.state = false;
      _carrot.Throw(_transform.position);
      _owner.Perform();
    }

    private void AnimEvent_ReactEnd()
    {
      // Lets RunCoroutine leave its Worried wait and start applying velocity.
      _state = State.Running;
    }
  }
}
