using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// A trembling float of the camera view: a quick sine sway per axis, scaled by factor and by a
	/// weight that Run fades in. It acts only while the component is enabled and, like the
	/// shaker, moves the rendering camera only.
	/// </summary>
	public class WunderCameraShakeFloater : BaseWunderCameraEffector
	{
		[SerializeField]
		private Vector2 _amplitude = new Vector2(0.05f, 0.05f);

		/// <summary>
		/// Sways per second, per axis.
		/// </summary>
		[SerializeField]
		private Vector2 _frequency = new Vector2(7f, 11f);

		[SerializeField]
		private float _factor = 1f;

		private float _weight = 1f;
		private Tween _tween;

		public float factor
		{
			get { return _factor; }
			set { _factor = value; }
		}

		/// <summary>
		/// Fades the weight in from zero over the duration.
		/// </summary>
		public void Run(float duration)
		{
			TweenUtility.KillSafe(_tween);
			_weight = 0f;
			_tween = DOTween.To(() => _weight, x => _weight = x, 1f, duration);
		}

		public override void Apply()
		{
			float strength = _factor * _weight;

			if (!enabled || strength <= 0f)
			{
				return;
			}

			float time = Time.time;
			float twoPi = 2f * Mathf.PI;

			Vector3 offset = new Vector3(
				Mathf.Sin(time * _frequency.x * twoPi) * _amplitude.x,
				Mathf.Sin(time * _frequency.y * twoPi) * _amplitude.y,
				0f) * strength;

			Transform cameraTransform = _master.slave.cameraTransform;
			cameraTransform.position += offset;
		}
	}
}
