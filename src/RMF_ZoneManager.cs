/*
 * Keeps the scene on the World input zone and switches this manager off while the master menu is
 * open.
 */
using DALRITRO.Utilities;

public class RMF_ZoneManager : CommonInputZoneManager
{
    public override void Init()
    {
        base.Init();
        SetCurrentZone(ZoneName.World);
    }

    #region MASTER MENU
    private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
    {
        switch (masterMenuState)
        {
            // Open calls Disable at once. Closed or any other state re-enables through a frame-end
            // coroutine rather than immediately.
            case MasterMenuState.Open:
                Disable();
                break;

            case MasterMenuState.Closed:
            default:
                StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
                break;
        }
    }
    #endregion

    #region MONOBEHAVIOUR
    protected override void OnEnable()
    {
        base.OnEnable();
        MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Skips unsubscribing when the master menu has already been destroyed.
        if (MasterMenu.isDestroyed == false)
        {
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
        }
    }
    #endregion
}
