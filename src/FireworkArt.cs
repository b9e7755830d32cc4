/*
 * Firework item that adds nothing to the base behaviour beyond its name.
 */
using UnityEngine;
using UnityEngine.UI;

public class FireworkArt : Art
{
	public override ArtName artName { get { return ArtName.Firework; } }
}
