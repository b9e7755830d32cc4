/*
 * Asset holding the offset that BaseDistanceMarker.Spawn adds to each marker's spawn position.
 */
using UnityEngine;

[CreateAssetMenu(
menuName = "ScriptableObjects/Race/Markers/DistanceMarkerPreset",
fileName = "New_DistanceMarkerPreset")]
public class BaseDistanceMarkerPreset : ScriptableObject
{
	[SerializeField] protected Vector3 _offset = new Vector3(0f, 0f, 0f);

	public Vector3 offset => _offset;
}
