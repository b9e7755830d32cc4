using UnityEngine;

namespace ALDAREX
{
	/// <summary>
	/// Camera setup an attack puts on the crow while it runs; the crow keeps it as its current
	/// camera preset until the attack resets it.
	/// </summary>
	public class ALDAREX_CrowCameraPreset : ScriptableObject
	{
	}
}
