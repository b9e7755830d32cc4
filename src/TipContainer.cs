/*
 * An asset holding one tip sprite per input device family, chosen by the current input type.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/" + nameof(TipContainer))]
public class TipContainer : ScriptableObject {

    [SerializeField]  Sprite _keyboard;
    [SerializeField]  Sprite _xbox;
    [SerializeField]  Sprite _dualShock;
    [SerializeField]  Sprite _steam;

    public Sprite GetSprite(InputType inputType)
    {
        switch (inputType) {
            case InputType.Keyboard:
                return _keyboard;

            case InputType.GamepadDualShock:
                return _dualShock;

            case InputType.GamepadSteam:
                return _steam;

            // Unknown gamepads fall back to the Xbox sprite. Any input type not listed returns
            // null.
            case InputType.GamepadUnknown:
            case InputType.GamepadXbox:
                return _xbox;

            default:
                return null;
        }
    }

} // TipContainer
