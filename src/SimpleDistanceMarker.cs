/*
 * Distance marker that shows itself when spawned and hides itself when recycled. Its offset comes
 * from a serialized preset.
 */
using UnityEngine;

public class SimpleDistanceMarker : BaseDistanceMarker
{
	[SerializeField] private BaseDistanceMarkerPreset _preset = null;

	protected override BaseDistanceMarkerPreset basePreset => _preset;

	public override void Spawn(Vector3 point, float actualDistance)
	{
		base.Spawn(point, actualDistance);
		gameObject.SetActive(true);
	}

	public override void Recycle()
	{
		gameObject.SetActive(false);
	}
}
