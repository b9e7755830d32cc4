/*
 * Zone manager that starts in the World zone and switches to the Popup zone while a popup is open.
 * It disables zones while the master menu is open and re-enables them at the end of the frame for
 * any other menu state. Both subscriptions are tied to OnEnable and OnDisable.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class GFRE_ZoneManager : CommonInputZoneManager
{

    #region Init/Start/Stop Methods

    public override void Init()
    {
        base.Init();
        SetCurrentZone(ZoneName.World);
    }

    #endregion

    #region Events

    private void OnPopupStateChanged(bool open)
    {
        OpenZone(open ? ZoneName.Popup : ZoneName.World);
    }

    private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
    {
        switch (masterMenuState)
        {
            case MasterMenuState.Open:
                Disable();
                break;

            default:
                // Enable runs through a coroutine at the end of the current frame rather than
                // straight away.
                StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
                break;
        }
    }

    #endregion
    
    #region Overridden Methods

    protected override void OnEnable() 
    {
        base.OnEnable();
        PopupWindow.onStateChanged += OnPopupStateChanged;
        MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
    }

    protected override void OnDisable() 
    {
        base.OnDisable();
        PopupWindow.onStateChanged -= OnPopupStateChanged;
        // When MasterMenu.isDestroyed reports true, the code skips touching MasterMenu.I.
        if (!MasterMenu.isDestroyed)
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
    }
    
    #endregion

}
