using UnityEngine;

namespace ALDAREX
{
	/// <summary>
	/// Movement setup an attack puts on the crow while it runs; the crow keeps it as its current
	/// movement preset until the attack resets it.
	/// </summary>
	public class ALDAREX_CrowMovementPreset : ScriptableObject
	{
	}
}
