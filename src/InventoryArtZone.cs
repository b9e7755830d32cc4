/*
 * Input for an opened art: use applies it and back closes it. Use wins if both arrive in the same
 * frame.
 */
using UnityEngine;

using BitStrap;
using DALRITRO.Utilities;

public class InventoryArtZone : InputZone
{
	[SerializeField]
	private InventoryArtTab _artTab;
	
	public override ZoneName zoneName { get { return ZoneName.InventoryArt; } }

	public override void UpdateInput()
	{
		if (inputPlayer.use)
		{
			Input_Use();
			return;
		}
		
		if (inputPlayer.back)
		{
			Input_Close();
			return;
		}
	}

	private void Input_Use()
	{
		this._artTab.UseArt();
	}

	private void Input_Close()
	{
		this._artTab.CloseArt();
	}
}
