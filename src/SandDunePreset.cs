/*
 * Sand dune preset: random slope widths on each side, a random height, and a serialized offset
 * copied into a runtime field.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/SandDunePreset", fileName = "SandDunePreset")]
public class SandDunePreset : BasePreset
{
	public float posDuneSlopeWidth
	{
		get
		{
			return _posDuneSlopeWidthRange.Random();
		}
	}

	public float negDuneSlopeWidth
	{
		get
		{
			return _negDuneSlopeWidthRange.Random();
		}
	}

	public float height
	{
		get
		{
			return _heightRange.Random();
		}
	}

	/// <summary>
	/// Вычисленное заранее смещение чтобы не пересчитывать каждый раз при определении типа бугра.
	/// </summary>
	[SerializeField]
	float _offset;

	[System.NonSerialized]
	public float offset;

	/// <summary>
	/// Copies the stored value into the non-serialized public field, so changes to offset at run
	/// time never alter the asset's saved _offset.
	/// </summary>
	protected override bool CopySerialized()
	{
		offset = _offset;

		return true;
	}

	[Header("Inner")]
	[SerializeField]
	FloatRange _posDuneSlopeWidthRange = new FloatRange(.5f, 1f);
	[SerializeField]
	FloatRange _negDuneSlopeWidthRange = new FloatRange(1f, 2.5f);

	[Header("Outer")]
	[SerializeField]
	FloatRange _heightRange = new FloatRange(.9f, 1.4f);
}
