using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Text drawn at a larger font size and scaled down by the same factor, so glyphs stay sharp.
/// Generator positions are in those enlarged pixels; divide them by pixelsPerUnitForCrispText to
/// get local units.
/// </summary>
public class CrispText : Text
{
	[SerializeField]
	private float _crispFactor = 1f;

	public float pixelsPerUnitForCrispText
	{
		get { return _crispFactor; }
	}
}
