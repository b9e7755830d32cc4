/*
 * Tool tab zone that relies only on the shared tab input handling.
 */
using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;

public class InventoryToolTabZone : InventoryTabZone
{
	public override ZoneName zoneName { get { return ZoneName.InventoryToolTab; } }
}
