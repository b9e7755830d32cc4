/*
 * Marker preset that adds a tilt range. randomTilt draws a new value from that range on every
 * read, and the range is 0 to 0 by default.
 */
using UnityEngine;

[CreateAssetMenu(
menuName = "ScriptableObjects/Race/Markers/TiltingDistanceMarkerPreset",
fileName = "New_TiltingDistanceMarkerPreset")]
public class TiltingDistanceMarkerPreset : BaseDistanceMarkerPreset
{
	[SerializeField] private FloatRange _tiltRange = new FloatRange(0f, 0f);

	public float randomTilt => _tiltRange.Random();
	public FloatRange tiltRange => _tiltRange;
}
