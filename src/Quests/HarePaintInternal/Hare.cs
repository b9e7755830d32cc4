/*
 * Drives one hare of the paint quest as a small state machine. Run starts a movement coroutine and
 * an off-screen watcher, an animation event moves the hare from reacting to running, and Paint or
 * contact with the vehicle sends it into the escape branch. While running, the body is unfrozen
 * and pushed right at a fixed horizontal speed, and any booster or brush use on the vehicle is
 * recorded. Once the watcher marks the hare hidden past the camera's right anchor, the run
 * coroutine stops the body, asks the owner to recycle, and reports the recorded flag. Restore
 * returns everything to the calm, frozen start pose for reuse.
 */
using JetBrains.Annotations;
using System;
using System.Collections;
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;
using UnityEngine;
using static WunderCamera;

namespace Quests.HarePaintInternal
{
    public class Hare : MonoBehaviour
    {
        /// <summary>
        /// Animator hashes are computed once. Restore plays the Idle state directly, while Run and
        /// Escape are set as triggers.
        /// </summary>
        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");

        private static readonly int kRunTriggerHash = Animator.StringToHash("Run");

        private static readonly int kEscapeTriggerHash = Animator.StringToHash("Escape");

        [SerializeField] private Animator _animator;
        [SerializeField] private SpriteRenderer _sprite;
        [SerializeField] private ParticleSystem _paintParticles;
        [SerializeField] private Rigidbody2D _body;
        [SerializeField] private CircleCollider2D _collider;
        [SerializeField] private Transform _rotationRoot;
        [SerializeField] private Transform _positionRoot;

        [Space(20f)]

        [SerializeField] private RandomAudioClipPlayer _screamPlayer;

        [Space(20f)]

        [SerializeField] private HareBrushTrigger _brushTrigger;
        [SerializeField] private HareVehicleTrigger _vehicleTrigger;

        private Transform _transform;
        private HarePaintQuest _owner;
        private HarePaintPreset _preset;
        private WunderCameraAnchors _cameraAnchors;
        private BoosterModificator _booster;
        private BrushModificator _brush;
        /// <summary>
        /// Called with true when the vehicle touches the hare, and with the recorded attempt flag
        /// when the hare leaves the screen.
        /// </summary>
        private Action<bool> _onSuccessfulEscape;

        private Coroutine _runCoroutine;
        private Coroutine _visibilityCoroutine;
        /// <summary>
        /// Moves through Calm, Worried and Running, then Escaping or Hidden; RunCoroutine polls it
        /// each frame to pass between its phases.
        /// </summary>
        private State _state;

        /// <summary>
        /// Set when the booster or brush is used during the running phase, and cleared each time
        /// running begins.
        /// </summary>
        private bool _isAttempted;

        public void Init
        (
                HarePaintQuest owner,
                HarePaintPreset preset,
                Action<bool> onSuccessfulEscape
        )
        {
            _owner = owner;
            _preset = preset;
            _onSuccessfulEscape = onSuccessfulEscape;
            _transform = transform;
            _cameraAnchors = UnitySemiSingleton<BaseRaceManager>.I.camera.anchors;

            // Both triggers start disabled and are switched on by Run, so no contact is reported
            // while the hare sits calm.
            _brushTrigger.Init( owner );
            _brushTrigger.state = false;

            _vehicleTrigger.Init( OnVehicleCallback );
            _vehicleTrigger.state = false;

            // Shifts the position root down by the collider radius, so a radius of 0.5 puts it at
            // (0, -0.5, 0).
            float yOffset = -_collider.radius;
            _positionRoot.localPosition = new Vector3( 0f, yOffset, 0 );

            // Requires the race manager's vehicle; CheckAttempt later reads both modificators
            // without further checks.
            GetModificators();
        }

        public void Restore()
        {
            _isAttempted = false;
            _body.constraints = RigidbodyConstraints2D.FreezeAll;
            _state = State.Calm;
            _sprite.color = _preset.defaultColor;
            _animator.Play( kIdleStateHash );
            _brushTrigger.state = false;
            _vehicleTrigger.state = false;
            // Stopping both coroutines keeps a leftover watcher or run loop from changing the
            // state after reuse.
            this.StopCoroutineSafe( ref _runCoroutine );
            this.StopCoroutineSafe( ref _visibilityCoroutine );
            _transform.localPosition = Vector3.zero;
            _transform.localRotation = Quaternion.identity;
            _rotationRoot.localRotation = Quaternion.identity;
        }

        public void Paint()
        {
            float escapeDelay = _preset.escapeDelay;

            // The switch to Escaping is handed to Invoke with escapeDelay, so the painted hare
            // keeps running until it fires. Both triggers are disabled at once so the hare cannot
            // be painted or hit again meanwhile.
            this.Invoke( () => _state = State.Escaping, escapeDelay, false );
            _brushTrigger.state = false;
            _vehicleTrigger.state = false;
            _sprite.color = _preset.paintedColor;
            _paintParticles.Play();
        }

        public void Run(float speed)
        {
            // Because Worried is set before the coroutine starts, its Calm wait loop exits on the
            // first frame.
            _state = State.Worried;
            _runCoroutine = StartCoroutine( RunCoroutine( speed ) );
            _visibilityCoroutine = StartCoroutine( VisibilityCoroutine() );
            _brushTrigger.state = true;
            _vehicleTrigger.state = true;
        }

        private IEnumerator RunCoroutine(float speed)
        {
            _body.constraints = RigidbodyConstraints2D.FreezeAll;

            while(State.Calm == _state)
            {
                yield return null;
            }

            _animator.SetTrigger( kRunTriggerHash );
            _screamPlayer.Play();

            // The body stays frozen while Worried until the animation calls AnimEvent_ReactEnd. If
            // Paint's delayed Escaping arrives first, the running loop is skipped and HandleState
            // stops the hare.
            while(State.Worried == _state)
            {
                yield return null;
            }

            _body.constraints = RigidbodyConstraints2D.None;
            // Only booster or brush use after this point counts as an attempt.
            _isAttempted = false;

            while(State.Running == _state)
            {
                // Only x is overwritten, so gravity and collisions still drive the vertical
                // velocity.
                var velocity = _body.velocity;
                velocity.x = speed;
                _body.velocity = velocity;

                // The unconstrained body may rotate, so the visual root's world rotation is reset
                // every frame.
                _rotationRoot.rotation = Quaternion.identity;
                CheckAttempt();

                yield return null;
            }

            HandleState();
        }

        /// <summary>
        /// Runs once after the running loop ends. Any state other than Escaping or Hidden falls
        /// through without effect.
        /// </summary>
        private void HandleState()
        {
            switch(_state)
            {
                case State.Escaping:
                    Stop();
                    _animator.SetTrigger( kEscapeTriggerHash );
                    _screamPlayer.Play();
                    break;

                case State.Hidden:
                    Stop();
                    _owner.Recycle();
                    // Reports the attempt flag gathered while running, after the owner has been
                    // asked to recycle.
                    _onSuccessfulEscape.InvokeSafe( _isAttempted );
                    break;
            }
        }

        private void Stop()
        {
            _brushTrigger.state = false;
            _vehicleTrigger.state = false;
            _rotationRoot.rotation = Quaternion.identity;
            _body.velocity = Vector2.zero;
            _body.constraints = RigidbodyConstraints2D.FreezeAll;
        }

        private IEnumerator VisibilityCoroutine()
        {
            while(true)
            {
                // Example: a right anchor at x 10 and a screenEdgeOffset of 2 mark the hare hidden
                // once its world x reaches 12.
                if(_transform.position.x >= _cameraAnchors[Anchor.Right].x + _preset.screenEdgeOffset)
                {
                    _state = State.Hidden;
                    yield break;
                }

                yield return null;
            }
        }

        private void CheckAttempt()
        {
            // Accumulating with OR keeps the flag true once any use has been seen, until running
            // restarts.
            _isAttempted |= _booster.isUsed;
            _isAttempted |= _brush.isUsed;
        }

        private void GetModificators()
        {
            var controller = UnitySemiSingleton<BaseRaceManager>.I.vehicle.modificatorController;

            // The as cast yields null for a modificator of another type. Each result goes to
            // ThrowIf.Object.IsNull with a message naming the missing part.
            _booster = controller.GetModificator( ModificatorName.Booster ) as BoosterModificator;
            ThrowIf.Object.IsNull( _booster, "Can't find Booster in current vehicle!" );

            _brush = controller.GetModificator( ModificatorName.Brush ) as BrushModificator;
            ThrowIf.Object.IsNull( _brush, "Can't find Brush in current vehicle!" );
        }

        private void OnVehicleCallback()
        {
            // Vehicle contact ends the running loop through Escaping and reports true immediately.
            // Disabling the trigger stops later contacts from reporting again.
            _state = State.Escaping;
            _vehicleTrigger.state = false;

            _onSuccessfulEscape.InvokeSafe( true );
        }

        [UsedImplicitly]
        private void AnimEvent_ReactEnd()
        {
            // Called by name from an animation event, hence UsedImplicitly. It releases
            // RunCoroutine from its Worried wait.
            _state = State.Running;
        }

        private enum State
        {
            Calm,
            Worried,
            Running,
            Escaping,
            Hidden
        }
    }
}
