/*
 * Implements input zones built around two backlit buttons, left and right, moved between with left
 * and right input. In these zones back always presses the right button. Init registers both
 * buttons and opens on whichever button is current, which SetDefaultButton can change beforehand.
 * Each frame, active input takes priority; when it does not handle the frame, hot keys are read
 * and then navigation. The delayed variant locks its listed buttons each time it opens and unlocks
 * each one after its own delay, playing an unlock sound. Closing kills any unlocks still pending.
 */
using Rewired;
using DALRITRO.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Serialization;

namespace MasterMenuInternal
{
    public abstract class BaseDoubleButtonInputZone : MasterMenuBaseInputZone
    {
        public enum ButtonName { Left, Right }

        [SerializeField]
        [FormerlySerializedAs("leftButton")]
        protected UIBacklightButton _leftButton;

        [SerializeField]
        [FormerlySerializedAs("rightButton")]
        protected UIBacklightButton _rightButton;

        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            AddBacklight(_leftButton);
            AddBacklight(_rightButton);

            // Starts from whatever _defaultRouteBacklight the base Init left, so OnOpen highlights
            // it unless SetDefaultButton is called first.
            currentBacklight = _defaultRouteBacklight;
        }

        /// <summary>
        /// The empty override keeps the base's table-wide backlight setup from running, so the two
        /// buttons added in Init are the zone's own entries.
        /// </summary>
        protected override void InitAllTableBacklights() { return; }

        public override void OnOpen()
        {
            ShowBacklight(currentBacklight);
        }

        public override void OnClose()
        {
            HideBacklight();
        }

        /// <summary>
        /// When UpdateActiveInput reports it consumed the frame, hot keys and navigation are
        /// skipped, so one press is never handled twice.
        /// </summary>
        public override void UpdateInput()
        {
            if (UpdateActiveInput())
            {
                return;
            }

            UpdateHotInput();

            UpdateNavigationInput();
        }

        public void SetDefaultButton(ButtonName buttonName)
        {
            switch (buttonName)
            {
                case ButtonName.Left: currentBacklight = _leftButton; break;
                // Any value other than Left, Right included, falls through to the right button.
                default: currentBacklight = _rightButton; break;
            }
        }

        private void UpdateNavigationInput()
        {
            // The three checks are independent, so back and a direction pressed in the same frame
            // both take effect.
            if (inputPlayer.back)
            {
                Input_Cancel();
            }

            if (inputPlayer.left)
            {
                Input_Left();
            }

            if (inputPlayer.right)
            {
                Input_Right();
            }
        }

        private void Input_Cancel()
        {
            // Back is mapped onto pressing the right button, which makes the right button the
            // cancel action of the pair.
            _rightButton.Press();
        }

        private void Input_Right()
        {
            // Moving onto the button that is already active is ignored, so no click sound plays.
            if (_rightButton.isActive)
            {
                return;
            }

            // The click plays only when ShowBacklightIfAccessible reports the move succeeded.
            if (ShowBacklightIfAccessible(_rightButton))
            {
                PlayClickSound();
            }
        }

        private void Input_Left()
        {
            if (_leftButton.isActive)
            {
                return;
            }

            if (ShowBacklightIfAccessible(_leftButton))
            {
                PlayClickSound();
            }
        }
    }

    /// <summary>
    /// Extends the two-button zone so that chosen buttons become pressable only after a per-button
    /// delay following each open.
    /// </summary>
    public class DelayedDoubleButtonInputZone : BaseDoubleButtonInputZone
    {
        /// <summary>
        /// Pairs one button with its delay in seconds and owns the tween that will unlock it.
        /// </summary>
        [Serializable]
        public class DelayedButton
        {
            public UIBacklightButton backlightButton;
            public float delay;

            private DelayedDoubleButtonInputZone _owner;
            private UIAudioServer _audioServer;

            /// <summary>
            /// The pending unlock for this button, or a finished or killed tween once it has fired
            /// or been cleared.
            /// </summary>
            private Tween _tween;

            public void Init(DelayedDoubleButtonInputZone owner)
            {
                _owner = owner;
            }

            public void ScheduleUnlock()
            {
                // Kills any earlier pending unlock first, so reopening quickly never leaves two
                // callbacks racing.
                TweenUtility.KillSafe(_tween);

                // An empty sequence with a callback inserted at delay, for example 1.5, runs
                // Unlock 1.5 seconds after the zone opens. Independent update runs it on unscaled
                // time, so a zero timeScale does not hold it back.
                _tween = DOTween
                    .Sequence()
                    .InsertCallback(delay, Unlock)
                    .SetUpdate(isIndependentUpdate: true);
            }

            public void Clear()
            {
                TweenUtility.KillSafe(_tween);
            }

            public void Lock()
            {
                backlightButton.Lock();
            }

            private void Unlock()
            {
                backlightButton.Unlock();
                // Relies on Init having stored the owner before the tween fires.
                _owner.PlayUnlockSound();
            }
        }

        [Header("Delayed buttons")]
        [SerializeField]
        private DelayedButton[] _delayedButtons;

        [SerializeField]
        private BaseAudioClipPreset _unlockClipPreset;

        /// <summary>
        /// Buttons of the pair that have no DelayedButton entry; these are unlocked at once by
        /// Unlock.
        /// </summary>
        private UIBacklightButton[] _immediateUnlockBacklights;

        public override void Init(InputZoneManager owner)
        {
            base.Init(owner);

            InitButtons();
        }

        public override void OnOpen()
        {
            base.OnOpen();

            // Runs after base.OnOpen, so the backlight is already shown when the delayed buttons
            // are locked.
            ScheduleUnlock();
        }

        public override void OnClose()
        {
            base.OnClose();

            // Kills pending unlocks so none fires after close; the buttons stay locked until the
            // next open reschedules them.
            Clear();
        }

        public override void Unlock()
        {
            base.Unlock();

            for (int i = 0, count = _immediateUnlockBacklights.Length; i < count; i++)
            {
                _immediateUnlockBacklights[i].Unlock();
            }
        }

        public void PlayUnlockSound()
        {
            audioServer.Play(_unlockClipPreset);
        }

        private void ScheduleUnlock()
        {
            foreach (var button in _delayedButtons)
            {
                // Locks first so the button cannot be pressed during the delay.
                button.Lock();
                button.ScheduleUnlock();
            }
        }

        private void InitButtons()
        {
            // A set, so a button shared by left and right is stored once, and removal leaves only
            // the buttons not listed as delayed.
            HashSet<UIBacklightButton> immediateUnlockButtons = new HashSet<UIBacklightButton>();
            immediateUnlockButtons.Add(_leftButton);
            immediateUnlockButtons.Add(_rightButton);

            foreach (var delayedButton in _delayedButtons)
            {
                delayedButton.Init(this);
                immediateUnlockButtons.Remove(delayedButton.backlightButton);
            }

            _immediateUnlockBacklights = immediateUnlockButtons.ToArray();
        }

        private void Clear()
        {
            foreach (var button in _delayedButtons)
            {
                button.Clear();
            }
        }
    }

    public class DoubleButtonInputZone : BaseDoubleButtonInputZone { }
}
