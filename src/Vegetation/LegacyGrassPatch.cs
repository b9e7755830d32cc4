/*
 * Packs per-patch data into a SpriteRenderer's colour: random values in r and g, and the wind
 * factor in b. It also sets z equal to y, so depth follows height.
 */
using UnityEngine;
using BitStrap;

namespace Vegetation
{

	public class LegacyGrassPatch : MonoBehaviour
	{
		private static readonly Color kDefaultColor = Color.white;

		#pragma warning disable 649
		[SerializeField]
		[Range(0f, 1f)]
		public float _windFactor = 1f;
		#pragma warning restore 649

		private Transform _transform;
		private SpriteRenderer _sprite;
		/// <summary>
		/// Alpha stays 1 from the white default, since no code here writes it.
		/// </summary>
		private Color _data = kDefaultColor;

		private void Awake()
		{
			Capture();
		}

		/// <summary>
		/// Called on its own, Refresh changes _data but not the renderer; only Randomize writes the
		/// colour.
		/// </summary>
		[Button]
		public void Refresh()
		{
			var position = _transform.position;
			position.z = position.y;
			_transform.position = position;

			_data.b = _windFactor;
		}

		private void Randomize()
		{
			if (null != _sprite)
			{
				_data.r = DALRITRO.Utilities.RandomUtility.fromZeroToOne;
				_data.g = DALRITRO.Utilities.RandomUtility.fromZeroToOne;

				_sprite.color = _data;
			}
		}

		private void Capture()
		{
			_transform = transform;
			_sprite = GetComponent<SpriteRenderer>();

			// Refresh sets b before Randomize writes _data to the renderer, so the wind factor
			// reaches the colour.
			Refresh();
			Randomize();
		}
	}

}
