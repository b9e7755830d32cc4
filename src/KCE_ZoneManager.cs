/*
 * Starts in the World input zone and follows the master menu. Opening the menu disables the zones,
 * and any other state re-enables them through a coroutine at the end of the frame.
 */
using DALRITRO.Utilities;

public class KCE_ZoneManager : CommonInputZoneManager
{
	public override void Init()
	{
		base.Init();
		SetCurrentZone(ZoneName.World);
	}

    protected override void OnEnable()
	{
		base.OnEnable();
		MasterMenu.I.onStateChanged += OnMasterMenuStateChanged;
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		// Skips unsubscribing once the menu is destroyed, so teardown never reaches a destroyed
		// instance.
		if (!MasterMenu.isDestroyed) MasterMenu.I.onStateChanged -= OnMasterMenuStateChanged;
    }

    private void OnMasterMenuStateChanged(MasterMenuState masterMenuState)
    {
	    switch (masterMenuState)
	    {
		    case MasterMenuState.Open:
				Disable();
			    break;
		    default:
				StartCoroutine(CoroutineUtility.FrameEndAction(Enable));
			    break;
	    }
    }
}
