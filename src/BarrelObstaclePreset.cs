/*
 * Barrel obstacle asset holding an inspector-set array of barrel prefabs, which CopySerialized
 * publishes into the public runtime field barrelPrefabs.
 */
using UnityEngine;
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/BarrelObstaclePreset", fileName = "BarrelObstaclePreset")]
public class BarrelObstaclePreset : BasePreset
{
	#region Fields
	// Serialized
	[SerializeField] private BarrelController[] _barrelPrefabs;

    // Non-Serialized
	[System.NonSerialized] public BarrelController[] barrelPrefabs;
	#endregion Fields

	#region Methods: Protected
	protected override bool CopySerialized()
	{
		// Arrays are reference types, so barrelPrefabs points at the same array as the serialized
		// field.
		barrelPrefabs = _barrelPrefabs;
		return true;
	}
	#endregion Methods: Protected
}
