/*
 * Plays a one-shot item animation on an object that stays hidden between runs. Run shows the
 * object and fires the Run trigger. Animator state callbacks then move a private state from
 * Eclipse to Reveal to Idle, raising onStart and onStop and hiding the object again. Coroutines
 * can yield the reused WaitForStart and WaitForStop objects to pause until those points.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseItemPresentation : MonoBehaviour, IAnimatorStateEnterSubscriber, IAnimatorStateExitSubscriber {
    [SerializeField] protected Animator _animator;

    private WaitForStart _waitForStart;
    private WaitForStop _waitForStop;
    /// <summary>
    /// Defaults to Idle, so yielding waitForStop before the first Run finishes at once.
    /// </summary>
    private State _state;

    public WaitForStart waitForStart {
        get { return _waitForStart; }
    }

    public WaitForStop waitForStop {
        get { return _waitForStop; }
    }

    [Header("Vibration")]
    [SerializeField] protected float _vibrationLevel = 1f;
    [SerializeField] protected float _vibrationDuration = 0.2f;

    protected static readonly int kIdleStateHash = Animator.StringToHash("Idle");
    protected static readonly int kRunTriggetHash = Animator.StringToHash("Run");

    public event Action onStart;
    public event Action onStop;

    public BaseItemPresentation() {
        // Built once per instance and shared by every caller; each reads the owner's current state
        // instead of keeping its own.
        _waitForStart = new WaitForStart(this);
        _waitForStop = new WaitForStop(this);
    }

    protected void Awake() {
        // Starts hidden; only Run makes the object visible.
        gameObject.SetActive(false);
    }

    public void Run() {
        // Set before the trigger so a wait yielded right after Run holds until the animator
        // callbacks move the state on.
        _state = State.Eclipse;
        gameObject.SetActive(true);
        _animator.SetTrigger(kRunTriggetHash);
    }

    protected void VibrateAssigned() {
        InputManager.I.VibrateAllAssigned(_vibrationLevel, _vibrationDuration, true);
    }

    #region Animation event handlers
    /// <summary>
    /// Called by name from an animation event, so the rumble lands at a point set in the clip.
    /// </summary>
    void AnimEvent_Vibro() {
        VibrateAssigned();
    }
    #endregion

    #region AnimatorEventHandlers
    void IAnimatorStateEnterSubscriber.OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _state = State.Reveal;
        onStart.InvokeSafe();
    }

    void IAnimatorStateExitSubscriber.OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        _state = State.Idle;
        onStop.InvokeSafe();
        // Hides the object only after onStop listeners have run.
        gameObject.SetActive(false);            
    }
    #endregion //AnimatorEventHandlers



    public class WaitForStart : CustomYieldInstruction {
        private BaseItemPresentation _owner;

        public WaitForStart(BaseItemPresentation owner) {
            _owner = owner;
        }

        public override bool keepWaiting {
            get { return _owner._state != State.Reveal; }
        }
    }

    public class WaitForStop : CustomYieldInstruction {
        private BaseItemPresentation _owner;

        public WaitForStop(BaseItemPresentation owner) {
            _owner = owner;
        }

        public override bool keepWaiting {
            get { return _owner._state != State.Idle; }
        }
    }

    private enum State {
        Idle,
        Eclipse,
        Reveal
    }
}
