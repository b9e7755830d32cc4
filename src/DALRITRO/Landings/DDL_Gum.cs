/*
 * Drives a collectible gum through three saved states: Hidden, OnGround and Received. Init reads
 * the persistent landing record and shows the gum idling on the ground only when it is OnGround;
 * otherwise it deactivates the object. Jump moves Hidden to OnGround, and OnReceive moves OnGround
 * to Received and increments the shared gum count. Each transition first checks the current state,
 * so repeated or out-of-order calls do nothing.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class DDL_Gum : MonoBehaviour, LND_IGum
    {
        public enum State
        {
            Hidden,
            OnGround,
            Received
        }

        static readonly int kJumpStateHash = Animator.StringToHash("Jump");
        static readonly int kIdleStateHash = Animator.StringToHash("Idle");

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

        GumDataManager _gumDataManager;
        SlotBiomeData.PersistentBiomeData.DD.Landing _landingStorage;


        public void Init()
        {
            CaptureSaveData();
            CaptureGumDataManager();

            State state = _landingStorage.gumState;

            if (state == State.OnGround)
            {
                Ground();
            }
            else
            {
                Disable();
            }
        }


        void CaptureSaveData()
        {
            SaveSlot slot = SaveManager.I.activeSlot;
            _landingStorage = slot.persistentBiomeData.dd.landing;
        }

        void CaptureGumDataManager()
        {
            _gumDataManager = GumDataManager.I;
        }


        void Disable()
        {
            gameObject.SetActive(false);
        }

        void Ground()
        {
            gameObject.SetActive(true);
            _trigger.enabled = true;

            _animator.Play(kIdleStateHash);
        }


        public void Jump()
        {
            if (State.Hidden != _landingStorage.gumState)
                return;


            gameObject.SetActive(true);
            // The trigger stays off while the jump plays, and AnimEvent_JumpEnd turns it back on.
            // This means the gum can only be received after it lands.
            _trigger.enabled = false;

            _animator.Play(kJumpStateHash);

            _landingStorage.gumState = State.OnGround;
        }

        public void OnReceive()
        {
            if (State.OnGround != _landingStorage.gumState)
                return;


            _trigger.enabled = false;

            _receiveAudio.Play();

            _splash.Play(false);

            // Only _body is deactivated, not this GameObject, so this component and its other
            // children stay active.
            _body.SetActive(false);

            _landingStorage.gumState = State.Received;
            _gumDataManager.count++;
        }


        void AnimEvent_JumpEnd()
        {
            _trigger.enabled = true;
        }
    }
}
