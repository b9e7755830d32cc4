/*
 * Switches input zones as UI opens and closes: it starts in World, an open popup moves input to
 * the dialogue window zone, and a closed popup moves it back to World. An open master menu
 * disables the manager, and any other menu state re-enables it at the end of the frame.
 */
using UnityEngine;
using Rewired;
using DALRITRO.Utilities;

public class STRE_ZoneManager : CommonInputZoneManager
{
    public override void Init()
    {
        base.Init();

        SetCurrentZone(ZoneName.World);
    }

    void OnPopupStateChanged(bool open)
    {
        OpenZone(open ? ZoneName.DialogWindow : ZoneName.World);
    }

	void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
	{
        switch(masterMenuState)
		{
			case MasterMenuState.Open: Disable(); break;
            case MasterMenuState.Closed: default: StartCoroutine(CoroutineUtility.FrameEndAction(()=>Enable())); break;
		}
	}

    protected override void OnEnable()
    {
        base.OnEnable();
        
		PopupWindow.onStateChanged     		+= OnPopupStateChanged;
		MasterMenu.I.onStateChanged    		+= OnMasterMenuStateChanged;
	}

    protected override void OnDisable()
    {
        base.OnDisable();
        
		PopupWindow.onStateChanged     		-= OnPopupStateChanged;
        
        if (!MasterMenu.isDestroyed)
		{
        	MasterMenu.I.onStateChanged    	-= OnMasterMenuStateChanged;
		}
	}
}
