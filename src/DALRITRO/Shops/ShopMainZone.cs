/*
 * The ShopMain input zone reads the player's input each frame and moves focus along the up, down,
 * left and right routes of the current backlight. Back always leaves the shop, even while the zone
 * is locked. A backlight that handles the input itself takes precedence over zone navigation. Two
 * flags keep held up and down repeats from fighting each other.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Shops
{
    public class ShopMainZone : InputZone
    {
        [SerializeField]
        private ShopBottomShelfPuller _shelfPuller;
        [SerializeField]
        private ShopTabSwitcher _tabSwitcher;

        /// <summary>
        /// Once one vertical direction starts repeating, repeats in the other direction are ignored
        /// until the button release that clears the flag, or until a reset on close, lock or input
        /// consumed by a backlight.
        /// </summary>
        private bool _isDownRepeating;
        private bool _isUpRepeating;

        public override ZoneName zoneName
        {
            get { return ZoneName.ShopMain; }
        }

        private void ResetRepeatingFlags()
        {
            _isDownRepeating = false;
            _isUpRepeating = false;
        }

        public override void OnClose()
        {
            ResetRepeatingFlags();
        }

        /// <summary>
        /// Clearing the flags here means a repeat still held at lock time cannot block the opposite
        /// direction after unlock.
        /// </summary>
        public override void Lock()
        {
            base.Lock();
            HideBacklight();
            ResetRepeatingFlags();
        }

        public override void Unlock()
        {
            base.Unlock();
            ShowBacklight();
        }

        /// <summary>
        /// Back is checked before the unlock test, so leaving works in either state.
        /// </summary>
        public override void UpdateInput()
        {
            if (inputPlayer.back)
            {
                Input_Leave();
                return;
            }

            if (!isUnlocked)
            {
                return;
            }

            // When the current backlight consumes the input, the repeat flags are cleared so the
            // next held direction starts fresh.
            if (CheckCurrentBacklightInput())
            {
                ResetRepeatingFlags();
                return;
            }

            UpdateInputInternal();
        }

        protected virtual void UpdateInputInternal()
        {
            // Tab switching outranks left and right, so at most one of these four actions runs per
            // frame.
            if (inputPlayer.GetButtonDown(44))
            {
                Input_OpenNextTab();
            }
            else if (inputPlayer.GetButtonDown(45))
            {
                Input_OpenPrevTab();
            }
            else if (inputPlayer.left)
            {
                Input_Left();
            }
            else if (inputPlayer.right)
            {
                Input_Right();
            }

            // A single down press is separate from the down repeat and can pull the bottom shelf
            // in the same frame the highlight moves down.
            if (inputPlayer.down)
            {
                Input_Down();
            }

            // If both repeat inputs are present in the same frame, down wins.
            if (!_isUpRepeating && inputPlayer.downRepeat)
            {
                _isDownRepeating = true;
                Input_DownRepeat();
            }
            else if (!_isDownRepeating && inputPlayer.upRepeat)
            {
                _isUpRepeating = true;
                Input_UpRepeat();
            }

            if (inputPlayer.GetButtonUp(18))
            {
                _isDownRepeating = false;
            }
            if (inputPlayer.GetButtonUp(17))
            {
                _isUpRepeating = false;
            }
        }

        private void Input_OpenNextTab()
        {
            _tabSwitcher.OpenNextTab();
        }

        private void Input_OpenPrevTab()
        {
            _tabSwitcher.OpenPrevTab();
        }

        private void Input_Leave()
        {
            UnitySemiSingleton<ShopManager>.I.Leave();
        }

        private void Input_Left()
        {
            if (null != currentBacklight)
            {
                ShowBacklightIfNotActive(currentBacklight.route.left, true);
            }
        }

        private void Input_Right()
        {
            if (null != currentBacklight)
            {
                ShowBacklightIfNotActive(currentBacklight.route.right, true);
            }
        }

        /// <summary>
        /// Hands the current backlight to the shelf puller, which decides whether it belongs to the
        /// bottom shelf.
        /// </summary>
        private void Input_Down()
        {
            if (null != currentBacklight)
            {
                _shelfPuller.PullIfBottomShelf(currentBacklight);
            }
        }

        private void Input_UpRepeat()
        {
            if (null != currentBacklight)
            {
                ShowBacklightIfNotActive(currentBacklight.route.up, true);
            }
        }

        private void Input_DownRepeat()
        {
            if (null != currentBacklight)
            {
                ShowBacklightIfNotActive(currentBacklight.route.down, true);
            }
        }
    }
}
