/*
 * Exposes three Inspector-set wire values through read-only properties; unlike presets with a copy
 * step, reads go straight to the serialized fields.
 */
using UnityEngine;


[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/BillboardsWirePreset", fileName = "BillboardsWirePreset")]
public class BillboardsWirePreset : ScriptableObject
{
	public float materialScaleX       => _materialScaleX;
	public float curveMiddlePosition => _curveMiddlePosition;
	public int   innerPointsCount    => _innerPointsCount;


	/// <summary>
	/// Defaults apply to new assets only.
	/// </summary>
	[SerializeField] private float                _materialScaleX   = 16f;
	[SerializeField] private float                _curveMiddlePosition = 0.5f;
	[SerializeField] private int                  _innerPointsCount    = 17;
}
