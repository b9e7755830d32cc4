/*
 * Base for components reacting to coop mode switches: subscribes to CoopManager in Start,
 * unsubscribes on destroy, and routes None and Coop to the two abstract hooks.
 */
using UnityEngine;
using DALRITRO.Utilities;


public abstract class BaseCoopHandler : MonoBehaviour
{
    protected abstract void OnCoopEnabled();
    protected abstract void OnCoopDisabled();

    protected virtual void Start()
    {
        CoopManager.I.onModeChanged += OnModeChanged;
    }

    protected virtual void OnDestroy()
    {
        if (!UnityAutoSingleton<CoopManager>.isDestroyed)
        {
            CoopManager.I.onModeChanged -= OnModeChanged;
        }
    }

    private void OnModeChanged(CoopMode mode)
    {
        // Other modes are ignored, and the mode current at Start is not delivered; only later
        // changes reach the hooks.
        switch (mode)
        {
            case CoopMode.None:
                OnCoopDisabled();
                break;
            case CoopMode.Coop:
                OnCoopEnabled();
                break;
        }
    }
}
