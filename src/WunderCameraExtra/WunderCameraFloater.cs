using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace WunderCameraExtra
{
	/// <summary>
	/// Lets the camera view float gently: a sine sway per axis whose strength fades in on Run and
	/// out on Stop. Like the shaker, it moves the rendering camera only.
	/// </summary>
	public partial class WunderCameraFloater : BaseWunderCameraEffector
	{
		[SerializeField]
		private Vector2 _amplitude = new Vector2(0.05f, 0.1f);

		/// <summary>
		/// Sways per second, per axis.
		/// </summary>
		[SerializeField]
		private Vector2 _frequency = new Vector2(0.2f, 0.3f);

		private float _weight;
		private Tween _tween;

		public void Run(float duration)
		{
			FadeTo(1f, duration);
		}

		public void Stop(float duration)
		{
			FadeTo(0f, duration);
		}

		private void FadeTo(float weight, float duration)
		{
			TweenUtility.KillSafe(_tween);
			_tween = DOTween.To(() => _weight, x => _weight = x, weight, duration);
		}

		public override void Apply()
		{
			if (_weight <= 0f)
			{
				return;
			}

			float time = Time.time;
			float twoPi = 2f * Mathf.PI;

			Vector3 offset = new Vector3(
				Mathf.Sin(time * _frequency.x * twoPi) * _amplitude.x,
				Mathf.Sin(time * _frequency.y * twoPi) * _amplitude.y,
				0f) * _weight;

			Transform cameraTransform = _master.slave.cameraTransform;
			cameraTransform.position += offset;
		}
	}
}
