using System;
using UnityEngine;
using WunderCameraExtra;

namespace Weather
{
	/// <summary>
	/// Northern lights on a parallax layer pinned to the camera. Begin shows them and End hides
	/// them, each reporting the new state through onStateChange.
	/// </summary>
	public class Aurora : BaseWeather
	{
		[SerializeField]
		private WunderCameraParallaxLayer _parallaxLayer;

		[SerializeField]
		private GameObject _view;

		public event Action<bool> onStateChange;

		/// <summary>
		/// How much the lights keep to the world per axis (see WunderCameraParallaxLayer.factor).
		/// </summary>
		public Vector2 parallaxLayerFactor
		{
			get { return _parallaxLayer.factor; }
			set { _parallaxLayer.factor = value; }
		}

		protected Aurora()
		{
			_type = WeatherType.Aurora;
		}

		public override void Init(WeatherController owner, WeatherController.Exposed exposed)
		{
			base.Init(owner, exposed);

			WunderCameraParallax parallax = _owner.camera.parallax;
			if (null != parallax)
			{
				parallax.Add(_parallaxLayer);
			}

			_view.SetActive(false);
		}

		public override bool Begin()
		{
			if (!base.Begin())
			{
				return false;
			}

			SetViewState(true);
			return true;
		}

		public override bool End()
		{
			if (!base.End())
			{
				return false;
			}

			SetViewState(false);
			return true;
		}

		public override void Clear()
		{
			base.Clear();
			_view.SetActive(false);
		}

		private void SetViewState(bool state)
		{
			_view.SetActive(state);

			if (null != onStateChange)
			{
				onStateChange(state);
			}
		}
	}
}
