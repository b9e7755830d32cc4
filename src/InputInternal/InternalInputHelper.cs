/*
 * Static helpers that turn Rewired controllers into the game's InputType, rank joysticks by that
 * type, and drive or query joystick vibration. Type detection looks up a joystick's hardware GUID
 * in a fixed table. GetPrioritizedJoysticks returns a sorted copy using a second table.
 * InternalInputPlayer uses the sorted copy to choose which free gamepad a player gets. Every
 * vibration helper skips joysticks that report no vibration support, so it is fine to pass them
 * mixed hardware.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Rewired;
using DALRITRO.Utilities;
using UnityEngine;

namespace InputInternal
{
    public static class InternalInputHelper
    {
        /// <summary>
        /// Hardware type GUIDs, as reported by Joystick.hardwareTypeGuid, mapped to gamepad
        /// families. Any GUID not listed here resolves to GamepadUnknown.
        /// </summary>
        private static readonly Dictionary<Guid, InputType> gamepadMap = new Dictionary<Guid, InputType>()
        {
            { new Guid("c3ad3cad-c7cf-4ca8-8c2e-e3df8d9960bb"), InputType.GamepadDualShock},
            { new Guid("c309ca09-51d6-4458-aca5-f506f5a8c1e2"), InputType.GamepadDualShock},
            { new Guid("71dfe6c8-9e81-428f-a58e-c7e664b7fbed"), InputType.GamepadDualShock},
            { new Guid("3a28ec44-77bb-4882-9448-0c1e90da918b"), InputType.GamepadDualShock},
            { new Guid("470d8395-1fd3-4452-a86a-61cd3c2a6c87"), InputType.GamepadDualShock},
            { new Guid("cd9718bf-a87a-44bc-8716-60a0def28a9f"), InputType.GamepadDualShock},

            { new Guid("d74a350e-fe8b-4e9e-bbcd-efff16d34115"), InputType.GamepadXbox},
            { new Guid("19002688-7406-4f4a-8340-8d25335406c8"), InputType.GamepadXbox},
        };

        /// <summary>
        /// A lower value sorts earlier in GetPrioritizedJoysticks. Types missing here, such as None
        /// or Touch, are treated as int.MaxValue and go last.
        /// </summary>
        private static readonly Dictionary<InputType, int> inputTypePriority = new Dictionary<InputType, int>()
        {
            { InputType.GamepadSteam     ,  0},
            { InputType.GamepadXbox      ,  1},
            { InputType.GamepadDualShock ,  2},
            { InputType.GamepadUnknown   ,  3},
            { InputType.Keyboard         ,  4},
        };

        public static void Init()
        {
        }

        /// <summary>
        /// True as soon as any motor reports a level above zero. Joysticks without vibration
        /// support always count as not vibrating.
        /// </summary>
        public static bool IsVibrating(Joystick joystick)
        {
            if (false == joystick.supportsVibration)
            {
                return false;
            }

            for (int i = 0, count = joystick.vibrationMotorCount; i < count; i++)
            {
                if (joystick.GetVibration(i) > 0f)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stops at the first vibrating joystick. An empty list gives false.
        /// </summary>
        public static bool IsAnyVibrating(IList<Joystick> joysticks)
        {
            for (int i = 0, count = joysticks.Count; i < count; i++)
            {
                if (IsVibrating(joysticks[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Stops at the first joystick that is idle or cannot vibrate. An empty list gives true.
        /// </summary>
        public static bool IsEveryVibrating(IList<Joystick> joysticks)
        {
            for (int i = 0, count = joysticks.Count; i < count; i++)
            {
                if (false == IsVibrating(joysticks[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public static void VibrateJoysticks(float level, float duration, IList<Joystick> joysticks, bool suppress = true)
        {
            for (int i = 0, count = joysticks.Count; i < count; i++)
            {
                var joystick = joysticks[i];
                VibrateJoystick(level, duration, joystick, suppress);
            }
        }

        public static void VibrateJoysticks(float leftLevel, float leftDuration, float rightLevel, float rightDuration,
                                            IList<Joystick> joysticks, bool suppress = true)
        {
            for (int i = 0, count = joysticks.Count; i < count; i++)
            {
                var joystick = joysticks[i];
                VibrateJoystick(leftLevel, leftDuration, rightLevel, rightDuration, joystick, suppress);
            }
        }

        public static void StopVibratingJoysticks(IList<Joystick> joysticks)
        {
            for (int i = 0, count = joysticks.Count; i < count; i++)
            {
                StopVibratingJoystick(joysticks[i]);
            }
        }

        /// <summary>
        /// Gives every motor, by index, the same level and duration.
        /// </summary>
        public static void VibrateJoystick(float level, float duration, Joystick joystick, bool suppress = true)
        {
            if (joystick.supportsVibration)
            {
                for (int i = 0, count = joystick.vibrationMotorCount; i < count; i++)
                {
                    joystick.SetVibration(i, level, duration, false);
                }
            }
        }

        /// <summary>
        /// When suppress is true the new levels always replace any current effect. When it is
        /// false, a joystick that is already vibrating is left as is, so the running effect keeps
        /// playing.
        /// </summary>
        public static void VibrateJoystick(float leftLevel, float leftDuration, float rightLevel, float rightDuration,
                                           Joystick joystick, bool suppress = true)
        {
            if (joystick.supportsVibration && (suppress || !IsVibrating(joystick)))
            {
                joystick.SetVibration(leftLevel, rightLevel, leftDuration, rightDuration);
            }
        }

        public static void StopVibratingJoystick(Joystick joystick)
        {
            if (joystick.supportsVibration)
            {
                joystick.StopVibration();
            }
        }

        /// <summary>
        /// A null joystick maps to None. Any other joystick goes through the GUID lookup, which can
        /// only yield a mapped gamepad type or GamepadUnknown.
        /// </summary>
        public static InputType GetJoystickType(Joystick joystick)
        {
            if (null == joystick)
            {
                return InputType.None;
            }

            return GetJoystickType(joystick.hardwareTypeGuid);
        }

        /// <summary>
        /// Unlisted GUIDs never produce None, so any real joystick is treated as some kind of
        /// gamepad.
        /// </summary>
        public static InputType GetJoystickType(Guid guid)
        {
            if (!gamepadMap.TryGetValue(guid, out var type))
            {
                type = InputType.GamepadUnknown;
            }

            return type;
        }

        /// <summary>
        /// Keyboard and mouse both count as Keyboard. A joystick is cast and classified by its
        /// GUID. Any other controller type yields None.
        /// </summary>
        public static InputType GetConrtollerType(Rewired.Controller controller)
        {
            if (ControllerType.Keyboard == controller.type || ControllerType.Mouse == controller.type)
            {
                return InputType.Keyboard;
            }
            else if(ControllerType.Joystick == controller.type)
            {
                var joystick = (Joystick)controller;
                return GetJoystickType(joystick.hardwareTypeGuid);
            }
            return InputType.None;
        }

        /// <summary>
        /// Sorts a copy, so the caller's list keeps its order. For example, joysticks typed
        /// [Unknown, DualShock, Xbox] come back as [Xbox, DualShock, Unknown]. List.Sort is not
        /// stable, so joysticks of the same type may swap places.
        /// </summary>
        public static IList<Joystick> GetPrioritizedJoysticks(IList<Joystick> joysticks)
        {
            var prioritizedJoysticks = new List<Joystick>(joysticks);
            prioritizedJoysticks.Sort((a, b) =>
            {
                int aPriority;
                int bPriority;
                var aType = GetJoystickType(a.hardwareTypeGuid);
                var bType = GetJoystickType(b.hardwareTypeGuid);
                
                if (false == inputTypePriority.TryGetValue(aType, out aPriority))
                {
                    aPriority = int.MaxValue;
                }

                if (false == inputTypePriority.TryGetValue(bType, out bPriority))
                {
                    bPriority = int.MaxValue;
                }

                return aPriority.CompareTo(bPriority);

            });
            return prioritizedJoysticks;
        }
    }
}
