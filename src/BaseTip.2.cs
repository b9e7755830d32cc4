using DALRITRO.Utilities;
using UnityEngine;


[CreateAssetMenu(menuName = "ScriptableObjects/" + nameof(TipContainer))]
public class TipContainer : ScriptableObject {

    [SerializeField]  Sprite _keyboard;
    [SerializeField]  Sprite _xbox;
    [SerializeField]  Sprite _dualShock;
    [SerializeField]  Sprite _steam;

    /// <summary>
    /// Unknown gamepads share the Xbox sprite; any input type not listed here returns null.
    /// </summary>
    public Sprite GetSprite(InputType inputType)
    {
        switch (inputType) {
            case InputType.Keyboard:
                return _keyboard;

            case InputType.GamepadDualShock:
                return _dualShock;

            case InputType.GamepadSteam:
                return _steam;

            case InputType.GamepadUnknown:
            case InputType.GamepadXbox:
                return _xbox;

            default:
                return null;
        }
    }

} // TipContainer


public static class TipContainerHelper {

    /// <summary>
    /// Returns null when the container is unassigned or destroyed, since Unity objects convert to
    /// false then.
    /// </summary>
    public static Sprite GetSpriteSafe(this TipContainer container, InputType inputType) {
        Sprite sprite = null;
        if (container) {
            sprite = container.GetSprite(inputType);
        }
        return sprite;
    }

} // TipContainerHelper


/// <summary>
/// Shows the tip only while the co-op state matches the player the tip is set for.
/// </summary>
[RequireComponent(typeof(BaseTip))]
public class TipCoopDependencyHelper : MonoBehaviour {
    BaseTip _tip;
    TipPlayerName _tipPlayerName;
    InputPlayer.Name? _inputPlayerName;

    void Awake()
    {
        Init();
        Subscribe();

        PresetState();
    }

    void OnDestroy()
    {
        Unsubscribe();
    }

    void Init()
    {
        _tip = GetComponent<BaseTip>();
        _tipPlayerName = _tip.inputPlayer;
        _inputPlayerName = TipHelper.Convert(_tipPlayerName);
    }

    /// <summary>
    /// Neutral tips never subscribe. Removing a handler that was never added is a no-op, so
    /// Unsubscribe needs no matching check.
    /// </summary>
    void Subscribe() {
        if (_inputPlayerName.HasValue) {
            CoopManager.I.onStateChanged += OnCoopStateChanged;
        }
    }

    void Unsubscribe()
    {
        // Skipped once CoopManager reports it is destroyed.
        if (!CoopManager.isDestroyed) {
            CoopManager.I.onStateChanged -= OnCoopStateChanged;
        }
    }

    void PresetState()
    {
        // Applies the current state at once instead of waiting for the next change event. A
        // Neutral tip is disabled here for good.
        OnCoopStateChanged(CoopManager.I.state);
    }

    void OnCoopStateChanged(CoopState state)
    {
        bool isEnabled = TipHelper.Compare(_tipPlayerName, state);
        _tip.Enable(isEnabled);
    }

} // TipCoopDependencyHelper


public static class TipHelper {

    public static InputPlayer.Name? Convert(TipPlayerName name)
    {
        switch (name) {
            case TipPlayerName.Primary:
                return InputPlayer.Name.Primary;

            case TipPlayerName.Secondary:
                return InputPlayer.Name.Secondary;

            case TipPlayerName.Neutral:
            default:
                return null;
        }
    }

    /// <summary>
    /// Primary tips also show when the co-op state is None. Neutral tips never match.
    /// </summary>
    public static bool Compare(TipPlayerName name, CoopState state)
    {
        return
            name == TipPlayerName.Primary && (state == CoopState.Primary || state == CoopState.None) ||
            name == TipPlayerName.Secondary && state == CoopState.Secondary;
    }

} // TipHelper
