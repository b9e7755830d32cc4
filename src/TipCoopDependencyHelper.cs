/*
 * Enables or disables the tip on the same object to match the co-op state. In Awake it reads the
 * tip's player and subscribes to CoopManager changes only when that player maps to an input
 * player. It then applies the current state at once.
 */
using DALRITRO.Utilities;
using UnityEngine;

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

    void Subscribe() {
        // A Neutral tip is never subscribed, so it only gets the state applied in Awake.
        if (_inputPlayerName.HasValue) {
            CoopManager.I.onStateChanged += OnCoopStateChanged;
        }
    }

    void Unsubscribe()
    {
        // Removing a handler that was never added has no effect.
        if (!CoopManager.isDestroyed) {
            CoopManager.I.onStateChanged -= OnCoopStateChanged;
        }
    }

    void PresetState()
    {
        OnCoopStateChanged(CoopManager.I.state);
    }

    void OnCoopStateChanged(CoopState state)
    {
        bool isEnabled = TipHelper.Compare(_tipPlayerName, state);
        _tip.Enable(isEnabled);
    }

} // TipCoopDependencyHelper
