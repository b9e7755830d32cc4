/*
 * A zone manager that starts with World as the current zone and all zones locked, and follows the
 * master menu. Opening the menu disables the manager, while Closed or any other state re-enables
 * it.
 */
using DALRITRO.Utilities;

public class RME_ZoneManager : CommonInputZoneManager
{

    public override void Init()
    {
        base.Init();

        SetCurrentZone(ZoneName.World);
        LockZones();
    }

    private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
    {
        switch (masterMenuState)
        {
            case MasterMenuState.Open:
                Disable();
                break;
            case MasterMenuState.Closed:
            default:
                // Enable is deferred to the end of the frame instead of running inside the
                // state-change callback.
                CoroutineUtility.InvokeFrameEnd(this, Enable);
                break;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        // Unsubscribing is skipped once MasterMenu is destroyed, so MasterMenu.I is not touched
        // during teardown.
        if (!MasterMenu.isDestroyed)
        {
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
        }
    }
}
