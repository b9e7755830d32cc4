/*
 * Makes the object's scale sway between the two scales of a shared preset. Each instance draws its
 * own random period and starting phase, so separate instances are not in step.
 */
using System;
using BitStrap;
using UnityEngine;

namespace Vegetation
{

	public class CrownAnimator : MonoBehaviour
	{
		private static readonly float TWO_PI = Mathf.PI * 2f;

		[SerializeField] private CrownAnimatorPreset _preset;
		[SerializeField] private FloatRange _periodFactorRange = new FloatRange(1f, 1f);

		[SerializeField]
		[MinMaxRange(0f, 1f)]
		private FloatRange _startOffsetRange = new FloatRange(0f, 1f);

		private Transform _transform;
		private float _period;
		private float _t;

		private void Awake()
		{
			_transform = transform;
			Refresh();
		}

		private void Update()
		{
			// _t counts whole cycles. With halfPeriod 2.5 and a factor of 1, _period is 2.5, so
			// one full sine cycle takes 2.5 seconds while factor swings between 0 and 1.
			_t += Time.deltaTime / _period;

			var factor = Mathf.Sin(_t * TWO_PI) * 0.5f + 0.5f;
			var s = Vector2.Lerp(_preset.scaleLeft, _preset.scaleRight, factor);

			_transform.localScale = s;
		}

		[Button]
		private void Refresh()
		{
			_period = _periodFactorRange.Random() * _preset.halfPeriod;
			_t = _startOffsetRange.Random();
		}
	}

}
