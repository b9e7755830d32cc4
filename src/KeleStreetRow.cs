/*
 * Per-row settings read by KeleStreet when it builds blocks and signs: color, side and blend
 * factor are fixed, while sign count, x offset and height roll a new random value from their
 * ranges on each read.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class KeleStreetRow : MonoBehaviour
{
		[SerializeField]
		private Color             _color       = Color.white;
		
		[SerializeField]
		private bool              _isOnTheRight;
		
		[SerializeField]
		private IntRange          _signCountRange        = new IntRange(0, 2);

		[SerializeField]
		private FloatRange        _signXOffsetRange      = new FloatRange(0.1f, 0.2f);

		[SerializeField]
		private FloatRange        _signHeightRange       = new FloatRange(0.25f, 1f);

		[SerializeField, NormalizedRange]
		private float             _signColorBlendFactor;



		public Color color
		{
				get { return this._color; }
		}



		public bool isOnTheRight
		{
				get { return this._isOnTheRight; }
		}



		/// <summary>
		/// BuildSigns reads this once per row; a second read could give a different count.
		/// </summary>
		public int signCount
		{
				get { return this._signCountRange.Random(true); }
		}



		public float signXOffset
		{
				get { return this._signXOffsetRange.Random(); }
		}



		public float signHeight
		{
				get { return this._signHeightRange.Random(); }
		}



		public float signColorBlendFactor
		{
				get { return this._signColorBlendFactor; }
		}
}
