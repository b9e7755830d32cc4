/*
 * Wraps one Rewired Player for a named slot and decides which controllers that player owns. Init
 * binds the slot to its Rewired player and must run before anything else touches _player.
 * SetInputType clears the player's controllers, assigns keyboard/mouse, mouse only, or one
 * gamepad, and then raises inputTypeChanged. SetInputTypeWithHighestPriority picks the best
 * joystick that no player owns yet. If the type is still None afterwards, it falls back to a
 * default for the platform. The disconnect and preference entry points both go through that
 * routine.
 */
using System;
using DG.Tweening;
using Rewired;
using DALRITRO.Utilities;
using UnityEngine;

namespace InputInternal
{
    public class InternalInputPlayer
    {
        /// <summary>
        /// Raised at the end of every SetInputType call, even when the type did not change.
        /// </summary>
        public event Action<InputType> inputTypeChanged;

        public bool                isActive              { get; set; }
        public bool                isPlaying             { get; set; }
        public InputPlayer.Name    name                  { get { return _name; }    }
        public InputType           type                  { get { return _type; }    }
        public InputPlayer         inputPlayer           { get { return _inputPlayer; } }

        private InputPlayer.Name   _name;
        private Player             _player;
        private InputType          _type = InputType.None;
        /// <summary>
        /// Created up front and bound to this wrapper and its Rewired player in Init. It is used
        /// for the vibration pulse when a gamepad is assigned.
        /// </summary>
        private InputPlayer        _inputPlayer = new InputPlayer();

        /// <summary>
        /// The name is cast to an index into ConstsInternal.kPlayerId, which has two entries. Only
        /// the Primary slot starts out playing, and both slots start active.
        /// </summary>
        public void Init(InputPlayer.Name name)
        {
            _name = name;

            var playerId = ConstsInternal.kPlayerId[(int)name];
            _player = ReInput.players.GetPlayer(playerId);

            isActive = true;

            switch (_name)
            {
                case InputPlayer.Name.Primary:
                    isPlaying = true;
                    break;
                case InputPlayer.Name.Secondary:
                    isPlaying = false;
                    break;
            }

            _inputPlayer.Init(this, _player);
        }

        /// <summary>
        /// Reads and writes straight through to the Rewired player's controller map. The setters
        /// are used by the assignment helpers below.
        /// </summary>
        public bool hasKeyboard
        {
            get { return _player.controllers.hasKeyboard; }
            set { _player.controllers.hasKeyboard = value; }
        }

        public bool hasMouse
        {
            get { return _player.controllers.hasMouse; }
            set { _player.controllers.hasMouse = value; }
        }

        /// <summary>
        /// The field is set before the controllers are reassigned, so a handler of inputTypeChanged
        /// sees the final type. For gamepad types the controller is cast to Joystick. A None type
        /// changes no assignment but still raises the event.
        /// </summary>
        public void SetInputType(InputType type, Controller controller = null)
        {
            _type = type;
            switch (_type)
            {
                case InputType.Keyboard:
                    AssignKeyboardAndMouse();
                    break;

                case InputType.GamepadUnknown:
                case InputType.GamepadXbox:
                case InputType.GamepadDualShock:
                case InputType.GamepadSteam:
                    AssignGamepad((Joystick)controller);
                    break;

                case InputType.Touch:
                    AssignMouse();
                    break;
            }

            inputTypeChanged.InvokeSafe(_type);
        }

        /// <summary>
        /// Only re-evaluates when this player is on keyboard or a joystick is to be excluded. A
        /// player already on a gamepad keeps it otherwise.
        /// </summary>
        public void SetPreferredInputType(Joystick except = null)
        {
            var setInputType = InputType.Keyboard == _type || except != null;
            if (setInputType)
            {
                SetInputTypeWithHighestPriority(except);
            }
        }

        /// <summary>
        /// Does nothing unless the lost gamepad was assigned to this player. The type is reset to
        /// None first so that, if no other free joystick exists, the platform default in
        /// SetInputTypeWithHighestPriority takes over.
        /// </summary>
        public void ResetInputTypeOnGamepadDisconnect(Joystick disconnectedGamepad = null)
        {
            var isAssigned = _player.controllers.ContainsController(disconnectedGamepad);

            if (isAssigned)
            {
                ResetInputType();
                SetInputTypeWithHighestPriority(disconnectedGamepad);
            }
        }

        /// <summary>
        /// Clears only the remembered type. The Rewired controller assignments and listeners are
        /// left untouched.
        /// </summary>
        public void ResetInputType()
        {
            _type = InputType.None;
        }

        public void SetInputTypeWithController(Controller controller)
        {
            var type = InternalInputHelper.GetConrtollerType(controller);
            SetInputType(type, controller);
        }

        /// <summary>
        /// Walks joysticks in priority order and takes the first one that is not excluded and not
        /// assigned to any player. The platform fallback runs only when _type is None. So a
        /// keyboard player who finds no free joystick stays on Keyboard, and no event is raised.
        /// </summary>
        public void SetInputTypeWithHighestPriority(Joystick except = null)
        {
            var joysticks = ReInput.controllers.Joysticks;

            var hasAnyGamepad = joysticks.Count > 0;
            if (hasAnyGamepad)
            {
                var prioritizedJoysticks = InternalInputHelper.GetPrioritizedJoysticks(joysticks);
                foreach (var joystick in prioritizedJoysticks)
                {
                    var joystickBusy = ReInput.controllers.IsControllerAssigned(ControllerType.Joystick, joystick);
                    var activeJoystick = joystick;
                    if (activeJoystick != except && false == joystickBusy)
                    {
                        var type = InternalInputHelper.GetJoystickType(joystick);
                        SetInputType(type, joystick);
                        break;
                    }
                }
            }

            // joystick was not set then set default value based on platform
            if (InputType.None == _type)
            {
                // Mobile platforms default to Touch, desktops to Keyboard, and consoles to their
                // own pad type. Unknown platforms get Keyboard.
                switch (ApplicationUtility.platform)
                {
                    case Platform.iOS:
                    case Platform.Android:
                        SetInputType(InputType.Touch);
                        break;

                    case Platform.Windows:
                    case Platform.OSX:
                    case Platform.Linux:
                        SetInputType(InputType.Keyboard);
                        break;

                    case Platform.PlayStation:
                        SetInputType(InputType.GamepadDualShock);
                        break;

                    case Platform.Xbox:
                        SetInputType(InputType.GamepadXbox);
                        break;

                    default:
                        SetInputType(InputType.Keyboard);
                        break;
                }
            }
        }

        /// <summary>
        /// Clears all controllers first so that no gamepad stays assigned. Only Primary also gets
        /// the mouse.
        /// </summary>
        private void AssignKeyboardAndMouse()
        {
            _player.controllers.ClearAllControllers();

            hasKeyboard = true;

            switch (_name)
            {
                case InputPlayer.Name.Primary:
                    hasMouse = true;
                    break;

                case InputPlayer.Name.Secondary:
                    hasMouse = false;
                    break;
            }
        }

        /// <summary>
        /// Used for Touch. The keyboard is removed, and only Primary gets the mouse, so a Secondary
        /// player ends up with no controllers.
        /// </summary>
        private void AssignMouse()
        {
            _player.controllers.ClearAllControllers();

            hasKeyboard = false;

            switch (_name)
            {
                case InputPlayer.Name.Primary:
                    hasMouse = true;
                    break;

                case InputPlayer.Name.Secondary:
                    hasMouse = false;
                    break;
            }
        }

        /// <summary>
        /// Removing all controllers before adding the pad keeps this player down to a single
        /// gamepad.
        /// </summary>
        private void AssignGamepad(Joystick gamepad)
        {
            _player.controllers.ClearAllControllers();

            _player.controllers.AddController(gamepad, true);

            VibrateAssignedGamepad();
        }

        /// <summary>
        /// Plays a vibration through InputPlayer on the gamepad that was just assigned.
        /// </summary>
        private void VibrateAssignedGamepad()
        {
            _inputPlayer.Vibrate(0.64f, 0.1f, true);
        }
    }
}
