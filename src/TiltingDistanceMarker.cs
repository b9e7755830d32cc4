/*
 * Distance marker that, on each spawn, rotates its tilter about the z axis by a random angle from
 * its preset and then shows itself.
 */
using UnityEngine;

public class TiltingDistanceMarker : BaseDistanceMarker
{
	[SerializeField] private Transform _tilter = null;
	[SerializeField] private TiltingDistanceMarkerPreset _preset = null;

	protected override BaseDistanceMarkerPreset basePreset => _preset;

	public override void Spawn(Vector3 point, float actualDistance)
	{
		base.Spawn(point, actualDistance);
		_tilter.Rotate(Vector3.forward, _preset.randomTilt);
		gameObject.SetActive(true);
	}

	public override void Recycle()
	{
		gameObject.SetActive(false);
	}
}
