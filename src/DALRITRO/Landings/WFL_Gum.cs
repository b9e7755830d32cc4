/*
 * Runs a chewing-gum pickup whose progress is saved as gumState in the active slot's landing data.
 * Init places the object once from the saved state. Each OnKickEvent advances it one step, from
 * UnderSnow to OnStump to OnGround. OnReceive collects it from the ground, hides its body, saves
 * Received and increments the GumDataManager count. The trigger collider is enabled by
 * SetOnGroundState and by the JumpEnd animation event.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class WFL_Gum : MonoBehaviour, LND_IGum
    {
        /// <summary>
        /// Stored in the save as gumState. Init sends any value outside these four to the hidden
        /// state.
        /// </summary>
        public enum State
        {
            UnderSnow,
            OnStump,
            OnGround,
            Received,
        }

        static readonly int kKickTriggerHash = Animator.StringToHash("Kick");
        static readonly int kHiddenStateHash = Animator.StringToHash("Hidden");
        static readonly int kStumpIdleStateHash = Animator.StringToHash("StumpIdle");
        static readonly int kGroundIdleStateHash = Animator.StringToHash("GroundIdle");

        [SerializeField]
        Animator _animator;

        [SerializeField]
        Collider2D _trigger;

        [SerializeField]
        ParticleSystem _splash;

        [SerializeField]
        GameObject _body;

        [SerializeField]
        AudioSource _receiveAudio;

        bool _isInited;

        Transform _transform;

        Transform _stumpRoot;
        Transform _groundRoot;

        GumDataManager _gumDataManager;

        SlotBiomeData.PersistentBiomeData.WF.Landing _landingStorage;

        public void Init(bool isAvailable, Transform stumpRoot, Transform groundRoot)
        {
            // Init runs only once, so a second call with other roots or availability is ignored.
            if (_isInited) return;
            _isInited = true;

            _transform = transform;
            _stumpRoot = stumpRoot;
            _groundRoot = groundRoot;

            // An unavailable gum is hidden without capturing the save or the GumDataManager.
            if (false == isAvailable)
            {
                SetHiddenState();
                return;
            }

            CaptureSaveData();
            CaptureGumDataManager();

            switch (_landingStorage.gumState)
            {
                case State.UnderSnow:
                    SetUnderSnowState();
                    break;
                case State.OnStump:
                    SetOnStumpState();
                    break;
                case State.OnGround:
                    SetOnGroundState();
                    break;
                // The default case shares the Received branch, so an unknown saved value also
                // hides the gum.
                default:
                case State.Received:
                    SetHiddenState();
                    break;
            }
        }

        void CaptureSaveData()
        {
            var saveSlot = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot;
            _landingStorage = saveSlot.persistentBiomeData.wf.landing;
        }

        void CaptureGumDataManager()
        {
            _gumDataManager = UnityAutoSingleton<GumDataManager, UnityAutoSingleton.ImmortalAspect>.I;
        }

        public void OnKickEvent()
        {
            // An inactive gum ignores kicks. This covers a gum hidden at Init, including an
            // unavailable one whose save was never captured.
            if (false == gameObject.activeSelf) return;

            // OnGround and Received ignore kicks, so a single kick moves the gum at most one step.
            switch (_landingStorage.gumState)
            {
                case State.UnderSnow:
                    AppearOnStump();
                    break;

                case State.OnStump:
                    JumpOnGround();
                    break;
            }
        }

        /// <summary> 씹던껌을 주웠을 때 호출하는 메서드 </summary>
        public void OnReceive()
        {
            // Only a gum lying on the ground can be picked up. Once gumState is Received, repeated
            // calls do nothing.
            if (State.OnGround != _landingStorage.gumState) return;

            // Turns off the trigger before anything else, then plays the feedback, hides only the
            // body, saves Received and adds one to the shared gum count.
            _trigger.enabled = false;
            _receiveAudio.Play();
            _splash.Play(false);
            _body.SetActive(false);
            _landingStorage.gumState = State.Received;
            _gumDataManager.count++;
        }

        #region INTERNAL
        void SetHiddenState()
        {
            gameObject.SetActive(false);
            _trigger.enabled = false;
        }

        void SetUnderSnowState()
        {
            // worldPositionStays is true, so reparenting keeps the gum's current world position.
            _transform.SetParent(_stumpRoot, true);
            gameObject.SetActive(true);
            _trigger.enabled = false;
            _animator.Play(kHiddenStateHash);
        }

        void SetOnStumpState()
        {
            _transform.SetParent(_stumpRoot, true);
            gameObject.SetActive(true);
            _trigger.enabled = false;
            _animator.Play(kStumpIdleStateHash);
        }

        void SetOnGroundState()
        {
            _transform.SetParent(_groundRoot, true);
            gameObject.SetActive(true);
            _trigger.enabled = true;
            _animator.Play(kGroundIdleStateHash);
        }

        /// <summary>
        /// Only the animator trigger and the saved state change here. The gum stays under the stump
        /// root and its trigger stays off.
        /// </summary>
        void AppearOnStump()
        {
            _animator.SetTrigger(kKickTriggerHash);
            _landingStorage.gumState = State.OnStump;
        }

        void JumpOnGround()
        {
            // Reparents to the ground root before the kick animation, keeping its world position.
            // The trigger stays off until AnimEvent_JumpEnd enables it.
            _transform.SetParent(_groundRoot, true);
            _animator.SetTrigger(kKickTriggerHash);
            _landingStorage.gumState = State.OnGround;
        }
        #endregion

        #region ANIMATION_EVENT
        /// <summary>
        /// Fired as an animation event when the jump ends, and makes the gum pickable.
        /// </summary>
        void AnimEvent_JumpEnd()
        {
            _trigger.enabled = true;
        }
        #endregion
    }
}
