/*
 * Art identified as the skull, with only the base Art behaviour.
 */
using BitStrap;

using UnityEngine;

using DALRITRO.Utilities;

public class SkullArt : Art
{
	public override ArtName artName { get { return ArtName.Skull; } }
}
