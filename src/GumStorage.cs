/*
 * Per-save-slot gum data, starting at zero gum and not yet discovered.
 */
using System;

[Serializable]
public class GumStorage
{
	public int count;
	public bool discoveredInInventory;


	public GumStorage ()
	{
		count = 0;
		discoveredInInventory = false;
	}
}
