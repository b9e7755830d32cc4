/*
 * Runs one collectible gum in a landing area, whose Hidden, OnGround or Received state lives in
 * the active save slot. Init must run first: it caches the slot's landing storage and the shared
 * gum counter, then shows a grounded gum idle or deactivates the object. Jump reveals a hidden gum
 * with its trigger off, and an animation event turns the trigger back on. OnReceive plays
 * feedback, hides the body, marks the gum Received and increments the shared count.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class KCL_Gum : MonoBehaviour, LND_IGum
    {
        #region Data

        public enum State
        {
            Hidden,
            OnGround,
            Received
        }

        #endregion

        #region Fields

        [SerializeField] private Animator _animator;
        [SerializeField] private Collider2D _trigger;
        [SerializeField] private ParticleSystem _splash;
        [SerializeField] private GameObject _body;
        [SerializeField] private AudioSource _receiveAudio;

        private GumDataManager _gumDataManager;
        private SlotBiomeData.PersistentBiomeData.KC.Landing _landingStorage;

        private static readonly int kJumpStateHash = Animator.StringToHash("Jump");

        private static readonly int kIdleStateHash = Animator.StringToHash("Idle");

        #endregion

        #region Public Methods

        public void Init()
        {
            CaptureSaveData();
            CaptureGumDataManager();

            // Hidden and Received both deactivate the object; a hidden gum stays off until Jump.
            switch (_landingStorage.gumState)
            {
                case State.OnGround:
                    Ground();
                    break;

                default:
                    Disable();
                    break;
            }
        }

        public void Jump()
        {
            // Only a hidden gum can jump, so repeated calls do nothing.
            if (_landingStorage.gumState != State.Hidden)
                return;
 
            gameObject.SetActive(true);

            // Keeps the gum from being received before the jump animation calls AnimEvent_JumpEnd.
            _trigger.enabled = false;

            _animator.Play(kJumpStateHash);

            // The state is set when the jump starts, so a later Init shows the gum idle with its
            // trigger on.
            _landingStorage.gumState = State.OnGround;
        }

        public void OnReceive()
        {
            // Guards the counter: each gum increments it at most once.
            if (_landingStorage.gumState != State.OnGround)
                return;

            _trigger.enabled = false;

            _receiveAudio.Play();
            _splash.Play(false);

            // Only the body is hidden, so the object stays active while the audio and splash play.
            _body.SetActive(false);

            _landingStorage.gumState = State.Received;

            _gumDataManager.count++;
        }

        #endregion

        #region Private Methods

        private void CaptureSaveData()
        {
            var slot = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot;

            _landingStorage = slot.persistentBiomeData.kc.landing;
        }

        private void CaptureGumDataManager()
        {
            _gumDataManager = UnityAutoSingleton<GumDataManager, UnityAutoSingleton.ImmortalAspect>.I;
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

        #endregion

        #region Animation Events

        /// <summary>
        /// Called from the jump animation.
        /// </summary>
        private void AnimEvent_JumpEnd()
        {
            _trigger.enabled = true;
        }

        #endregion
    }
}
