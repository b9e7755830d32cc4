/*
 * Reads world input each update unless the master menu check returns true. The use button raises
 * stuckInput, and a press of either of two button ids raises wheelMoveInput.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class KCE_WorldZone : InputZone
{
    public static event System.Action stuckInput;
	public static event System.Action wheelMoveInput;

	public override ZoneName zoneName => ZoneName.World;

	public override void UpdateInput()
	{
	    if (CheckMasterMenuForAllInputPlayers()) return;
    
		HandleStuckInput();
		HandleWheelMoveInput();
	}

	private void HandleStuckInput()
	{
		if (inputPlayer.use)
		{
		    DelegateUtility.InvokeSafe(stuckInput);
		}
    }

	private void HandleWheelMoveInput()
	{
		if (inputPlayer.GetButtonDown(46) ||
			inputPlayer.GetButtonDown(31))
		{
		    DelegateUtility.InvokeSafe(wheelMoveInput);
		}
    }
}
