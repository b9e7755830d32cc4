/*
 * Per-row rope settings for KeleStreet: color is fixed, while count, height and angle return a
 * fresh random value from their ranges on every read, so callers must cache a value they need
 * twice.
 */
using UnityEngine;

using DALRITRO.Utilities;

using BitStrap;


public class KeleStreetRopes : MonoBehaviour 
{
	[SerializeField]
	private Color             _color      = Color.white;

	[SerializeField]
	private IntRange          _countRange = new IntRange(0, 2);

	[SerializeField]
	private FloatRange        _heightRange = new FloatRange(0, 1);

	[SerializeField, MinMaxRange(-45, 45)]
	private FloatRange        _angleRange = new FloatRange(0, 0);



	public Color color
	{
		get { return this._color; }
	}



	public int count
	{
		get { return this._countRange.Random(true); }
	}



	public float height
	{
		get { return this._heightRange.Random(); }
	}



	public float angle
    {
		get { return this._angleRange.Random(); }
	}
}
