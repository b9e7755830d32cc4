/*
 * Controls the master menu's two top arrow buttons. _state records whether arrows are wanted: Show
 * sets it before revealing both sides, and Hide clears it after hiding them. While it is false,
 * ShowLeft and ShowRight do nothing, so per-side updates cannot bring the arrows back. A button's
 * backlight is lit only when the current input zone is a MasterMenuRawTableInputZone with
 * isCurrentBacklightTitle true, and leaving one arrow turns off the other's backlight.
 */
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuTopArrowsController : MonoBehaviour
    {
        [SerializeField] private UIBacklightButton _leftButton;
        [SerializeField] private UIBacklightButton _rightButton;

        private MasterMenuController _owner;
        private bool _state;

        private void OnDestroy()
        {
            UnsubscribeArrowBacklights();
        }

        public void Init(MasterMenuController owner)
        {
            _owner = owner;
            SubscribeArrowBacklights();
        }

        public void Show()
        {
            _state = true;
            ShowLeft();
            ShowRight();
        }

        public void ShowLeft()
        {
            if(!_state)
            {
                return;
            }

            // Unlocking and activating always happen here; lighting the backlight depends on the
            // input zone.
            _leftButton.Unlock();

            MasterMenuRawTableInputZone zone = _owner.inputZoneManager.currentZone as MasterMenuRawTableInputZone;
            if(zone != null && zone.isCurrentBacklightTitle)
            {
                _leftButton.Show();
            }

            _leftButton.gameObject.SetActive(true);
        }

        public void ShowRight()
        {
            if (!_state)
            {
                return;
            }

            _rightButton.Unlock();

            MasterMenuRawTableInputZone zone = _owner.inputZoneManager.currentZone as MasterMenuRawTableInputZone;
            if (zone != null && zone.isCurrentBacklightTitle)
            {
                _rightButton.Show();
            }

            _rightButton.gameObject.SetActive(true);
        }

        public void Hide()
        {
            HideLeft();
            HideRight();
            _state = false;
        }

        /// <summary>
        /// Hiding one side leaves _state unchanged, so a later ShowLeft can restore it.
        /// </summary>
        public void HideLeft()
        {
            _leftButton.Lock();
            _leftButton.gameObject.SetActive(false);
        }

        public void HideRight()
        {
            _rightButton.Lock();
            _rightButton.gameObject.SetActive(false);
        }

        private void OnLeftExit()
        {
            _rightButton.Hide();
        }

        private void OnRightExit()
        {
            _leftButton.Hide();
        }

        /// <summary>
        /// The table must be non-null; its showTopArrows flag picks Show or Hide.
        /// </summary>
        public void UpdateVisibility(MasterMenuTable table)
        {
            if (table.showTopArrows) { Show(); }
            else { Hide(); }
        }

        private void SubscribeArrowBacklights()
        {
            _leftButton.onExit += OnLeftExit;
            _rightButton.onExit += OnRightExit;
        }

        private void UnsubscribeArrowBacklights()
        {
            _leftButton.onExit -= OnLeftExit;
            _rightButton.onExit -= OnRightExit;
        }
    }
}
