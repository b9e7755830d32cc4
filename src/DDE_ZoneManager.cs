/*
 * Keeps input in the World zone except while a choice popup is open, when the InputPopup zone is
 * used. It also turns itself off while the master menu is open. The popup and menu subscriptions
 * last from OnEnable to OnDisable.
 */
using DALRITRO.Utilities;

public class DDE_ZoneManager : CommonInputZoneManager
{
    public override void Init()
    {
        base.Init();

        SetCurrentZone(ZoneName.World);
    }

    private void OnChoicePopupStateChanged(bool open)
    {
        OpenZone(open ? ZoneName.InputPopup : ZoneName.World);
    }

    private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
    {
        switch(masterMenuState)
        {
            case MasterMenuState.Open:
                Disable();
                break;
            case MasterMenuState.Closed:
            default:
                // Any state other than Open re-enables the manager. Enable is wrapped by
                // CoroutineUtility.FrameEndAction and started as a coroutine instead of being
                // called at once.
                StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
                break;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        BaseChoicePopup.onStateChanged += OnChoicePopupStateChanged;
        MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        BaseChoicePopup.onStateChanged -= OnChoicePopupStateChanged;

        // MasterMenu may already be destroyed during teardown, so it is unsubscribed only while it
        // exists.
        if(!MasterMenu.isDestroyed)
        {
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
        }
    }
}
