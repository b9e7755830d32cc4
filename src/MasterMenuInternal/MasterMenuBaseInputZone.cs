/*
 * Handles controller input for one zone of a menu screen. Each frame, UpdateInput first lets an
 * active current backlight consume the input; only if it does not are the back and options hot
 * buttons checked, followed by directional moves between backlights. Init has to run before input
 * is handled, because it fetches the audio controller and server from the screen's owner and
 * registers the owner's table backlights. Directional moves follow each backlight's route links
 * and skip disabled targets, falling back to the configured default backlight when there is no
 * usable current one. Lock and Unlock also lock or unlock the backlights.
 */
using UnityEngine;

namespace MasterMenuInternal
{
    public abstract class MasterMenuBaseInputZone : InputZone
    {
        /// <summary>
        /// Both action ids trigger OnOptions, and either one pressed this frame is enough.
        /// </summary>
        private const int kHotButtonOptionsAction = 28;
        private const int kOptionsButtonAction = 3;

        [SerializeField]
        protected ZoneNameStableEnum _name;

        /// <summary>
        /// When this is unset, CaptureDefaultBacklight defers to the base class, and a route move
        /// with no current backlight shows nothing.
        /// </summary>
        [SerializeField, Optional]
        protected BaseBacklight _defaultRouteBacklight;


        protected MasterMenuBaseScreen _screen = null;
        protected MasterMenuAudioController _audioController = null;
        protected UIAudioServer _audioServer = null;

        protected UIAudioServer audioServer { get { return _audioServer; } }


        public override ZoneName zoneName { get { return _name; } }
        public BaseBacklight defaultRouteBacklight { get { return _defaultRouteBacklight; } }

        public virtual void OpenSelf()
        {
            owner.OpenZone(_name);
        }

        public void ShowDefautRouteBacklight()
        {
            ShowBacklightSpecial(_defaultRouteBacklight);
        }

        /// <summary>
        /// The screen is dereferenced directly here, so it must not be null, unlike in the
        /// null-guarded OnBack and OnOptions.
        /// </summary>
        public virtual void Init(MasterMenuBaseScreen screen)
        {
            _screen = screen;
            _audioController = _screen.owner.audioController;
            _audioServer = _audioController.server;

            InitAllTableBacklights();
        }

        public override void Lock()
        {
            base.Lock();
            LockBacklights();
        }

        public override void Unlock()
        {
            base.Unlock();
            UnlockBacklights();
        }

        /// <summary>
        /// Locked zones ignore all input. If the active backlight reports that it handled input,
        /// the hot buttons and routing are skipped for that frame.
        /// </summary>
        public override void UpdateInput()
        {
            if (!isUnlocked)
                return;

            if (UpdateActiveInput())
                return;

            UpdateHotInput();
            UpdateRouteInput();
        }

        // === Unity buttons =========================================================================

        protected bool UpdateActiveInput()
        {
            // Short-circuiting means the backlight's own UpdateInput is only called when it exists
            // and reports itself active.
            if (
                null != currentBacklight &&
                currentBacklight.isActive &&
                currentBacklight.UpdateInput(inputPlayer)
            )
            {
                return true;
            }
            return false;
        }

        protected virtual void UpdateHotInput()
        {
            if (inputPlayer.back)
            {
                OnBack();
            }

            // This is checked independently of back, so back and options can both fire in the same
            // frame.
            if (inputPlayer.GetButtonDown(kHotButtonOptionsAction) || inputPlayer.GetButtonDown(kOptionsButtonAction))
            {
                OnOptions();
            }
        }

        /// <summary>
        /// Each direction is tested separately, so two held directions move the selection twice in
        /// one frame: left or right first, then down, then up.
        /// </summary>
        protected virtual void UpdateRouteInput()
        {
            if (inputPlayer.leftRepeat)
            {
                ShowBacklightOnRouteLeft();
            }

            if (inputPlayer.rightRepeat)
            {
                ShowBacklightOnRouteRight();
            }

            if (inputPlayer.downRepeat)
            {
                ShowBacklightOnRouteDown();
            }

            if (inputPlayer.upRepeat)
            {
                ShowBacklightOnRouteUp();
            }
        }

        protected void ShowBacklightOnRouteLeft()
        {
            // The default backlight wins when the current one is missing or inactive; otherwise
            // the left route neighbour is used. The click only plays if a backlight was actually
            // shown.
            var nextBacklight = GetDefaultBacklightIfRequired() ?? GetRouteLeft(currentBacklight);
            if (ShowBacklightSpecial(nextBacklight))
            {
                PlayClickSound();
            }
        }

        protected void ShowBacklightOnRouteRight()
        {
            var nextBacklight = GetDefaultBacklightIfRequired() ?? GetRouteRight(currentBacklight);
            if (ShowBacklightSpecial(nextBacklight))
            {
                PlayClickSound();
            }
        }

        protected void ShowBacklightOnRouteUp()
        {
            var nextBacklight = GetDefaultBacklightIfRequired() ?? GetRouteUp(currentBacklight);
            if (ShowBacklightSpecial(nextBacklight))
            {
                PlayClickSound();
            }
        }

        protected void ShowBacklightOnRouteDown()
        {
            var nextBacklight = GetDefaultBacklightIfRequired() ?? GetRouteDown(currentBacklight);
            if (ShowBacklightSpecial(nextBacklight))
            {
                PlayClickSound();
            }
        }

        /// <summary>
        /// Follows up links from the current backlight and returns the first target that is active
        /// and enabled. It returns null when a link is missing or the chain loops back to the
        /// start. Example: with A.up=B (disabled) and B.up=C (enabled), it returns C; with B.up=A
        /// instead, the walk reaches A again and returns null.
        /// </summary>
        protected BaseBacklight GetRouteUp(BaseBacklight current)
        {
            if (null != current)
            {
                var iterator = current;
                do
                {
                    if (null != iterator)
                    {
                        iterator = iterator.route.up;
                        if (null != iterator && iterator.isActiveAndEnabled)
                            return iterator;
                    }
                } while (null != iterator && iterator != current);
            }

            return null;
        }

        /// <summary>
        /// Same walk as GetRouteUp, following down links.
        /// </summary>
        protected BaseBacklight GetRouteDown(BaseBacklight current)
        {
            if (null != current)
            {
                var iterator = current;
                do
                {
                    if (null != iterator)
                    {
                        iterator = iterator.route.down;
                        if (null != iterator && iterator.isActiveAndEnabled)
                            return iterator;
                    }
                } while (null != iterator && iterator != current);
            }
            return null;
        }

        /// <summary>
        /// Same walk as GetRouteUp, following left links.
        /// </summary>
        protected BaseBacklight GetRouteLeft(BaseBacklight current)
        {
            if (null != current)
            {
                var iterator = current;
                do
                {
                    if (null != iterator)
                    {
                        iterator = iterator.route.left;
                        if (null != iterator && iterator.isActiveAndEnabled)
                            return iterator;
                    }
                } while (null != iterator && iterator != current);
            }
            return null;
        }

        /// <summary>
        /// Same walk as GetRouteUp, following right links.
        /// </summary>
        protected BaseBacklight GetRouteRight(BaseBacklight current)
        {
            if (null != current)
            {
                var iterator = current;
                do
                {
                    if (null != iterator)
                    {
                        iterator = iterator.route.right;
                        if (null != iterator && iterator.isActiveAndEnabled)
                            return iterator;
                    }
                } while (null != iterator && iterator != current);
            }
            return null;
        }

        protected override void CaptureDefaultBacklight()
        {
            if (null == _defaultRouteBacklight)
            {
                base.CaptureDefaultBacklight();
                return;
            }

            currentBacklight = _defaultRouteBacklight;
        }

        /// <summary>
        /// Returns the default backlight, which may itself be null, when there is no current
        /// backlight or it is inactive. Otherwise it returns null so that callers fall through the
        /// ?? to a route lookup.
        /// </summary>
        protected BaseBacklight GetDefaultBacklightIfRequired()
        {
            BaseBacklight result = null;

            if (
                null == currentBacklight ||
                (null != currentBacklight && !currentBacklight.isActive)
            )
            {
                return _defaultRouteBacklight;
            }

            return result;
        }

        /// <summary>
        /// Returning false for null keeps the route methods from playing a click sound.
        /// </summary>
        protected virtual bool ShowBacklightSpecial(BaseBacklight backlight)
        {
            return backlight != null && ShowBacklight(backlight);
        }

        protected override void PlayClickSound()
        {
            _audioController.PlayClickSound();
        }

        /// <summary>
        /// Inaccessible buttons are rejected before ShowBacklight is called.
        /// </summary>
        protected bool ShowBacklightIfAccessible(UIBacklightButton backlight)
        {
            return backlight.isAccessible && ShowBacklight(backlight);
        }

        // === Buttons ===============================================================================

        protected void OnBack()
        {
            // Forwards the hot key to a Press on the corner back button's backlight, so both go
            // through the same press.
            if (null == _screen)
                return;

            _screen.owner.cornerButtonsController.backButton.buttonBacklight.Press();
        }

        private void OnOptions()
        {
            if (null == _screen)
                return;

            _screen.owner.cornerButtonsController.optionsButton.buttonBacklight.Press();
        }

        // === All navigation ========================================================================

        protected virtual void InitAllTableBacklights()
        {
            // Without a screen nothing is registered. Otherwise every backlight in the owner's
            // table data is added to this zone.
            if (null == _screen)
                return;

            var backlights = _screen.owner.allTableData.backlights;
            foreach (var item in backlights)
            {
                AddBacklight(item);
            }
        }
    }
}
