/*
 * Makes World the current input zone on Init and follows the master menu. Opening the menu
 * disables this manager, and any other menu state re-enables it at the end of the frame. The
 * handler is attached in OnEnable and detached in OnDisable.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class WFE_ZoneManager : CommonInputZoneManager
{
	public override void Init() 
	{
		base.Init();

		SetCurrentZone(ZoneName.World);
	}

	private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
	{
		switch(masterMenuState)
		{
			case MasterMenuState.Open:
				Disable();
				break;

			default:
				StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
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

		if(!MasterMenu.isDestroyed) MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
	}
}
