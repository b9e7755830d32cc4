/*
 * Recycler whose window opens and closes on request and, while open, accepts recyclable boxes
 * through a trigger collider. The window's open flag lives in the session landing save, so Awake
 * restores it, and the trigger follows that flag. A box entering starts a timed sequence: clear
 * the flag, play the recycling animation, open the tube, then make the gum jump. ToggleWindowState
 * is ignored during recycling or while locked.
 */
using UnityEngine;
using System.Collections;
using BitStrap;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class KCL_Recycler : MonoBehaviour
    {
        /// <summary>
        /// Trigger hashes are computed once per instance so SetTrigger avoids string lookups.
        /// </summary>
        readonly int kIsRecyclingTriggerHash = Animator.StringToHash("IsRecycling");
        readonly int kIsOpeningTubeTriggerHash = Animator.StringToHash("IsOpeningTube");
        readonly int kIsOpeningWindowTriggerHash = Animator.StringToHash("IsOpeningWindow");
        readonly int kIsClosingWindowTriggerHash = Animator.StringToHash("IsClosingWindow");

        /// <summary>
        /// Seconds from a box entering to the recycling trigger, then from that to the tube
        /// opening; with defaults the gum jumps 4.8 s after entry.
        /// </summary>
        [SerializeField] float _recycleDelay = 0.8f;
        [SerializeField] float _openTubeDelay = 4.0f;
        [SerializeField] Animator _animator = null;
        [SerializeField] Collider2D _trigger = null;
        [SerializeField] KCL_Gum _gum = null;

        bool _isRecycling = false;
        bool _isLocked = false;
        SlotBiomeData.SessionBiomeData.KC.Landing _save = null;

        protected void Awake()
        {
            Init();
        }

        protected void OnTriggerEnter2D(Collider2D collision)
        {
            // Only colliders tagged Damager that carry a KCL_BoxRecyclable start recycling;
            // anything else is ignored.
            if (collision.CompareTag("Damager"))
            {
                var boxRecyclable = collision.GetComponent<KCL_BoxRecyclable>();

                if (null != boxRecyclable)
                {
                    boxRecyclable.OnRecycle();
                    StartCoroutine(RecycleCoroutine());
                }
            }
        }

        IEnumerator RecycleCoroutine()
        {
            // Trigger off and flag cleared at once, so no second box enters and a reload finds the
            // window shut; _isRecycling blocks toggling until the tube opens.
            _isRecycling = true;
            _trigger.enabled = false;
            _save.isWindowOpen = false;
            yield return new WaitForSeconds(_recycleDelay);
            _animator.SetTrigger(kIsRecyclingTriggerHash);
            yield return new WaitForSeconds(_openTubeDelay);
            _animator.SetTrigger(kIsOpeningTubeTriggerHash);
            _isRecycling = false;
            _gum.Jump();
        }

        void Init()
        {
            // The save must be read before RestoreWindowState, which depends on it.
            _save = UnityAutoSingleton<SaveManager, UnityAutoSingleton.ImmortalAspect>.I.activeSlot.sessionBiomeData.kc.landing;
            _gum.Init();
            RestoreWindowState();
        }

        void RestoreWindowState()
        {
            if (_save.isWindowOpen)
            {
                OpenWindow();
            }
        }

        public void ToggleWindowState()
        {
            if (_isRecycling || _isLocked)
            {
                return;
            }

            if (_save.isWindowOpen)
            {
                CloseWindow();
            }
            else
            {
                OpenWindow();
            }
        }

        void OpenWindow()
        {
            _save.isWindowOpen = true;
            _trigger.enabled = true;
            _animator.SetTrigger(kIsOpeningWindowTriggerHash);
        }

        void CloseWindow()
        {
            _save.isWindowOpen = false;
            _trigger.enabled = false;
            _animator.SetTrigger(kIsClosingWindowTriggerHash);
        }

        /// <summary>
        /// Lock leaves the saved flag untouched, so Unlock re-enables the trigger exactly when the
        /// window was open.
        /// </summary>
        public void Lock()
        {
            _isLocked = true;
            _trigger.enabled = false;
        }

        public void Unlock()
        {
            _isLocked = false;
            _trigger.enabled = _save.isWindowOpen;
        }
    }
}
