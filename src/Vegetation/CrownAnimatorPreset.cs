/*
 * Holds scale limits and timing shared by CrownAnimator components, and caches two opposite
 * corners of the scale range for them to blend between.
 */
using BitStrap;
using UnityEngine;

namespace Vegetation
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Vegetation/CrownAnimatorPreset")]
	public class CrownAnimatorPreset : ScriptableObject
	{
		[SerializeField] private Vector2Range _scaleRange = new Vector2Range(
			new Vector2(0.98f, 1f),
			new Vector2(1f, 1.02f));

		[SerializeField] private float _halfPeriod = 2.5f;

		private Vector2 _scaleLeft;
		private Vector2 _scaleRight;

		private void OnEnable()
		{
			Refresh();
		}

		public Vector2 scaleLeft { get { return _scaleLeft; } }
		public Vector2 scaleRight { get { return _scaleRight; } }
		public float halfPeriod { get { return _halfPeriod; } }

		[Button]
		private void Refresh()
		{
			var min = _scaleRange.min;
			var max = _scaleRange.max;

			// These are opposite corners, so one axis grows as the other shrinks: the defaults
			// give left (0.98, 1.02) and right (1, 1). The values are cached, so range changes
			// apply only after OnEnable or the Refresh button.
			_scaleLeft = new Vector2(min.x, max.y);
			_scaleRight = new Vector2(max.x, min.y);
		}
	}

}
