/*
 * Drives the Chu character: it sits down on Awake, then stands up, turns and looks through its
 * public methods, and walks along x while staying on the ground surface. Progress is reported
 * through PhraseAwaitTrigger objects and the stand-up callback. Animator state enter and exit
 * notifications start the stand-up-back and walk steps. The subscription to the manager's grave
 * event lasts from Awake to OnDestroy.
 */
using System;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class RMF_Chu : MonoBehaviour, IAnimatorStateEnterSubscriber, IAnimatorStateExitSubscriber
{
    [SerializeField] private RMF_Preset _preset;
    [SerializeField] private Animator _animator;
    [SerializeField] private Transform _movableBody;
    [SerializeField] private AudioSource _shakeOffAudio;
    [Header("DialogueAwaits")]
    [SerializeField] private PhraseAwaitTrigger _standUpAwait;
    [SerializeField] private PhraseAwaitTrigger _walkAwait;
    [Header("Points")]
    [SerializeField] private Transform _graveSitPoint;
    [SerializeField] private Transform _nearCaveWalkPoint;
    [SerializeField] private Transform _inCaveWalkPoint;

    private RMF_Manager _sceneManager;
    /// <summary>
    /// Set by StandUp and run when the stand-up clip fires AnimEvent_EndStandup.
    /// </summary>
    private Action _onStandUpEnd;

    #region MONOBEHAVIOUR
    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Awake()
    {
        // The manager must be captured before Subscribe uses it.
        CaptureSceneManager();
        Subscribe();

        InitalSitDown();
    }
    #endregion

    #region SUBSCRIPTION
    private void Subscribe()
    {
        _sceneManager.onGravePartStarted += OnGravePartStarted;
    }

    private void Unsubscribe()
    {
        // Skips unsubscribing once the manager reports that it is destroyed.
        if (RMF_Manager.isDestroyed == false)
        {
            _sceneManager.onGravePartStarted -= OnGravePartStarted;
        }
    }
    #endregion

    private void CaptureSceneManager()
    {
        _sceneManager = RMF_Manager.I;
    }

    #region ANIMATOR PARAMETERS
    private static readonly int kWalkBoolHash = Animator.StringToHash("IsWalking");
    private static readonly int kLookTriggerHash = Animator.StringToHash("IsLooking");
    private static readonly int kTurnTriggerHash = Animator.StringToHash("IsTurning");
    private static readonly int kIdleTriggerHash = Animator.StringToHash("IsIdling");
    private static readonly int kSitBackTriggerHash = Animator.StringToHash("IsSittingBack");
    private static readonly int kStandUpTriggerHash = Animator.StringToHash("IsStandingUp");
    private static readonly int kStandUpBackTriggerHash = Animator.StringToHash("IsStandingUpBack");
    private static readonly int kStandUpBackTurnTriggerHash = Animator.StringToHash("IsStandingUpBackTurn");
    private static readonly int kSitDownTriggerHash = Animator.StringToHash("IsSittingDown");
    #endregion

    private void InitalSitDown()
    {
        _animator.SetTrigger(kSitDownTriggerHash);
    }

    public void StandUp(Action onStandUpEnd)
    {
        _onStandUpEnd = onStandUpEnd;

        _animator.SetTrigger(kStandUpTriggerHash);
    }

    public void LookToCar()
    {
        _animator.SetTrigger(kIdleTriggerHash);
        Turn();
    }

    public void Turn()
    {
        _animator.SetTrigger(kTurnTriggerHash);
    }

    public void LookToCave()
    {
        _animator.SetTrigger(kLookTriggerHash);
    }

    public void LookToCaveFinal()
    {
        _animator.SetTrigger(kIdleTriggerHash);
        _animator.SetTrigger(kLookTriggerHash);
    }

    public void BackStandUp()
    {
        _animator.SetTrigger(kStandUpBackTriggerHash);
    }

    private void OnGravePartStarted()
    {
        // Snaps to the grave x and drops onto the surface there before the sit-back animation
        // starts.
        _movableBody.ReplaceX(_graveSitPoint.position.x);
        PlaceOnGround();

        _animator.SetTrigger(kSitBackTriggerHash);
    }

    public void TurnToCave()
    {
        _animator.SetTrigger(kStandUpBackTurnTriggerHash);
    }

    private void Walk(float xPoint, TweenCallback callback = null)
    {
        // Duration is distance divided by chuSpeed, so with linear easing the speed stays
        // constant: 3 units at 0.15 gives 20 seconds. chuSpeed must be non-zero.
        var time = Mathf.Abs(_movableBody.position.x - xPoint) / _preset.chuSpeed;

        void TimerComplete()
        {
            EnableWalkAnimation(false);
            callback.InvokeSafe();
        }

        // DOMoveX moves only x, so PlaceOnGround sets y from the surface on every update. The walk
        // bool stays on from tween start until TimerComplete clears it, just before the callback
        // runs.
        _movableBody.DOMoveX(xPoint, time)
                    .OnStart(() =>
                     {
                         EnableWalkAnimation(true);
                     })
                    .OnUpdate(PlaceOnGround)
                    .SetEase(Ease.Linear)
                    .OnComplete(TimerComplete);
    }

    private void PlaceOnGround()
    {
        // Sampling uses only x and y, and assigning the Vector2 back sets z to 0. A failed sample
        // leaves the position as it is.
        var point = (Vector2)_movableBody.position;
        var isSampled = SurfaceHelper.Sample(ref point, true);

        if (isSampled == true)
        {
            _movableBody.position = point;
        }
    }

    private void EnableWalkAnimation(bool isEnable)
    {
        _animator.SetBool(kWalkBoolHash, isEnable);
    }

    private void OnStandUpBack()
    {
        _standUpAwait.MarkAsReady();
    }

    private void OnReadyToWalk()
    {
        // The camera follows the body during the walk to the near-cave point.
        // OnWalkNearCaveComplete then drops every follower target and signals the walk await.
        _sceneManager.AddCameraFollowerTarget(_movableBody);
        Walk(_nearCaveWalkPoint.position.x, OnWalkNearCaveComplete);
    }
     
    private void OnWalkNearCaveComplete()
    {
        _sceneManager.RemoveCameraFollowerTargets();
        _walkAwait.MarkAsReady();
    }

    public void WalkInCave()
    {
        // Reuses the near-cave completion, so this walk also clears follower targets and marks
        // _walkAwait ready again.
        Walk(_inCaveWalkPoint.position.x, OnWalkNearCaveComplete);
    }

    #region ANIMATION EVENTS
    /// <summary>
    /// Animation events reach these private methods by name, so renaming them breaks the clip
    /// bindings.
    /// </summary>
    private void AnimEvent_EndStandup()
    {
        _onStandUpEnd.InvokeSafe();
    }

    private void AnimEvent_ShakeOff()
    {
        _shakeOffAudio.Play();
    }
    #endregion

    #region SUBSCRIBERS
    /// <summary>
    /// stateInfo is not checked: every enter notification marks the stand-up await ready, and every
    /// exit starts the walk.
    /// </summary>
    void IAnimatorStateEnterSubscriber.OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        OnStandUpBack();
    }

    void IAnimatorStateExitSubscriber.OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        OnReadyToWalk();
    }
    #endregion
}
