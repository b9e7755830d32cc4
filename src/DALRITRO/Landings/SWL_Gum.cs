/*
 * Manages a collectible gum whose state (Hidden, OnGround or Received) is stored in the active
 * save slot's landing data, so it survives reloads. Init must run first: it captures that storage
 * and the gum data manager, then either shows the gum idling on the ground or disables it. Jump
 * moves the gum from Hidden to OnGround, and OnReceive moves it from OnGround to Received and adds
 * to the collected count.
 */
using UnityEngine;
using DALRITRO.Utilities;


namespace DALRITRO.Landings
{
    public class SWL_Gum : MonoBehaviour, LND_IGum
    {
        public enum State { Hidden, OnGround, Received }


        /// <summary>
        /// This reads straight from the save data, so it only works after Init has captured that
        /// data.
        /// </summary>
        public SWL_Gum.State state { get { return _landingStorage.gumState; } }


        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private Collider2D _trigger;
        [SerializeField]
        private ParticleSystem _splash;
        [SerializeField]
        private GameObject _body;
        [SerializeField]
        private AudioSource _receiveAudio;


        private static readonly int kJumpStateHash = Animator.StringToHash("Jump");
        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");


        private GumDataManager _gumDataManager;

        private SlotBiomeData.PersistentBiomeData.SW.Landing _landingStorage;


        public void Init()
        {
            CaptureSaveData();
            CaptureGumDataManager();

            switch (_landingStorage.gumState)
            {
                case SWL_Gum.State.OnGround:
                    Ground();
                    break;
                // Both Hidden and Received leave the object inactive until Jump activates it.
                default:
                    Disable();
                    break;
            }
        }

        private void CaptureSaveData()
        {
            var slot = SaveManager.I.activeSlot;
            _landingStorage = slot.persistentBiomeData.sw.landing;
        }

        private void CaptureGumDataManager()
        {
            _gumDataManager = GumDataManager.I;
        }

        private void Disable()
        {
            gameObject.SetActive(false);
        }

        private void Ground()
        {
            gameObject.SetActive(true);
            _trigger.enabled = true;

            _animator.Play(kIdleStateHash);
        }

        public bool Jump()
        {
            if (_landingStorage.gumState != State.Hidden)
            {
                return false;
            }

            gameObject.SetActive(true);
            // The trigger stays off while the jump animation plays and is turned back on by
            // AnimEvent_JumpEnd, so the gum cannot be received before the jump ends.
            _trigger.enabled = false;

            _animator.Play(kJumpStateHash);
            _landingStorage.gumState = SWL_Gum.State.OnGround;

            return true;
        }

        public void OnReceive()
        {
            // This guard stops a gum from being received twice, or from being received before it
            // has jumped.
            if (_landingStorage.gumState != SWL_Gum.State.OnGround) return;

            _trigger.enabled = false;
            _receiveAudio.Play();
            // Passing false plays only this particle system, not its children.
            _splash.Play(false);
            _body.SetActive(false);
            _landingStorage.gumState = State.Received;

            _gumDataManager.count++;
        }


        #region AnimEvent

        private void AnimEvent_JumpEnd()
        {
            _trigger.enabled = true;
        }

        #endregion AnimEvent
    }
}
