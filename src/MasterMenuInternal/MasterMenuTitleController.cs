/*
 * Returns the game to its title sequence when the master menu is open with no scene loaded. This
 * happens after a stretch of input silence or on a C/V double-press shortcut. Init creates the
 * silence detector and, when _silenceDuration is positive, subscribes to it and to master menu
 * state changes, which start the countdown on OPENED and stop it on CLOSING or CLOSED. Run fades
 * the owner's eclipse to the background colour, locks interaction and stops the detector; when the
 * fade ends it hides the menu and the eclipse and asks MasterManager to rerun the title.
 */
using BitStrap;
using DG.Tweening;
using InputExtra;
using DALRITRO.Utilities;
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuTitleController : MonoBehaviour
    {
        [SerializeField, Tooltip("If <= 0.0f, timer is disabled")]
        private float _silenceDuration = 30.0f;
        [SerializeField]
        private float _fadeOutDuration = 1.0f;
        [SerializeField]
        private ColorReference _masterBackgroundColor = Color.black;

        private MasterMenuController _owner;
        private InputSilenceDetector _detector;
        private bool _isInited;

        private void OnDestroy()
        {
            // Only an initialized controller has a detector and subscriptions to release.
            if(_isInited)
            {
                Unsubscribe();
                _detector.Dispose();
            }
        }

        private void OnValidate()
        {
            // Keeps a live detector's duration in step with inspector edits.
            if(_detector)
            {
                _detector.silenceDuration = _silenceDuration;
            }
        }

        private void Update()
        {
            // The shortcut is checked only while the detector reports itself active.
            if(_detector && _detector.isActive && CheckInput())
            {
                Run();
            }
        }

        public void Init(MasterMenuController owner)
        {
            // Repeated calls are ignored, so subscriptions are never doubled.
            if(_isInited) { return; }

            _owner = owner;
            _isInited = true;
            _detector = new InputExtra.InputSilenceDetector();
            _detector.silenceDuration = _silenceDuration;

            // With a zero or negative duration the detector exists but is never subscribed, so
            // neither silence nor state changes start it.
            if(_silenceDuration > 0.0f)
            {
                Subscribe();
            }
        }

        [Button(ExecutionMode.Runtime)]
        private void Run()
        {
            // Does nothing unless the menu is open and no scene is loaded.
            if (MasterMenu.I.state == MasterMenuState.OPENED && SceneLoadManager.I.currentSceneName == SceneName.NONE)
            {
                UIEclipse eclipse = _owner.eclipse;
                eclipse.Paint(_masterBackgroundColor)
                       .To(1.0f).During(_fadeOutDuration).Easing(Ease.Linear)
                       .OnComplete(() =>
                       {
                           _owner.Hide(true, 0.0f);
                           eclipse.Hide();

                           MasterManager.I.RerunTitle();
                       })
                       .Fade();
                // Interaction locks and the detector stops right away, before the fade finishes.
                _owner.LockInteraction();
                _detector.Stop();
            }
        }

        private bool CheckInput()
        {
            InputPlayer player = InputManager.I.primaryPlayer;
            return CheckKeyboard(player) || CheckGamepad(player) || CheckTouch(player);
        }

        private bool CheckKeyboard(InputPlayer player)
        {
            // Hold one button and double-press the other, in either order: e.g. holding C while
            // double-pressing V counts.
            bool cEvent = player.GetButton(InputAction.KEY_EVENT_C) && player.GetButtonDoublePressDown(InputAction.KEY_EVENT_V);
            bool vEvent = player.GetButton(InputAction.KEY_EVENT_V) && player.GetButtonDoublePressDown(InputAction.KEY_EVENT_C);
            return cEvent || vEvent;
        }

        private bool CheckGamepad(InputPlayer player)
        {
            bool cEvent = player.GetButton(InputAction.JOYSTICK_EVENT_C) && player.GetButtonDoublePressDown(InputAction.JOYSTICK_EVENT_V);
            bool vEvent = player.GetButton(InputAction.JOYSTICK_EVENT_V) && player.GetButtonDoublePressDown(InputAction.JOYSTICK_EVENT_C);
            return cEvent || vEvent;
        }

        private bool CheckTouch(InputPlayer player)
        {
            return false;
        }

        private void OnInputSilence()
        {
            Run();
        }

        private void OnMasterMenuStateChanged(MasterMenuState menuState)
        {
            switch(menuState)
            {
                case MasterMenuState.OPENED:
                    _detector.Run(_silenceDuration);
                    break;

                case MasterMenuState.CLOSING:
                case MasterMenuState.CLOSED:
                    _detector.Stop();
                    break;
            }
        }

        private void Subscribe()
        {
            _detector.onSilence += OnInputSilence;
            MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
        }

        private void Unsubscribe()
        {
            _detector.onSilence -= OnInputSilence;

            // MasterMenu may already be gone during teardown, so its event is touched only while
            // it still exists.
            if(!MasterMenu.isDestroyed)
            {
                MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;    
            }
        }
    }
}
