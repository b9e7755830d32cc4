/*
 * Totem obstacle that hands its serialized TotemPreset to the base class as _basePreset through
 * SetBasePreset.
 */
using UnityEngine;

public class WoodenTotemObstacle : BaseTotemObstacle
{
	#region Fields
	// Serialized
	[Header("Wooden")]
	[SerializeField] private TotemPreset _preset;
	#endregion Fields

	#region Methods: Protected
	protected override void SetBasePreset() 
	{
		_basePreset = _preset;
	}
	#endregion Methods: Protected
}
