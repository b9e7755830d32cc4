using UnityEngine;

using Weather.CloudyInternal;

namespace Weather
{
	/// <summary>
	/// Clouds drifting left across the sky in parallax layers. Begin fills every layer as the mode
	/// says; while the weather is on, the layers move their clouds each frame and, if
	/// checkVisibility is on, replace clouds gone past the left edge with new ones beyond the right
	/// edge (with it off, the sky empties as the clouds drift away). End removes the clouds.
	/// </summary>
	public class Cloudy : BaseWeather
	{
		public enum Mode
		{
			/// <summary>
			/// The clouds are spread over the whole visible screen at once.
			/// </summary>
			FullScreen,

			/// <summary>
			/// The clouds start beyond the right edge and drift into view.
			/// </summary>
			BeyondEdge,
		}

		[SerializeField]
		private CloudyWeatherPreset _preset;

		[SerializeField]
		private CloudLayer[] _layers;

		private Mode _mode = Mode.FullScreen;
		private bool _checkVisibility = true;

		/// <summary>
		/// Used by the next Begin.
		/// </summary>
		public Mode mode
		{
			get { return _mode; }
			set { _mode = value; }
		}

		public bool checkVisibility
		{
			get { return _checkVisibility; }
			set { _checkVisibility = value; }
		}

		protected Cloudy()
		{
			_type = WeatherType.Cloudy;
		}

		public override void Init(WeatherController owner, WeatherController.Exposed exposed)
		{
			base.Init(owner, exposed);

			for (int i = 0, l = _layers.Length; i < l; i++)
			{
				_layers[i].Init(_preset, _owner.camera);
			}
		}

		public override bool Begin()
		{
			bool result = base.Begin();

			if (result)
			{
				for (int i = 0, l = _layers.Length; i < l; i++)
				{
					_layers[i].Begin(_mode);
				}
			}

			return result;
		}

		public override bool End()
		{
			bool result = base.End();

			if (result)
			{
				ClearLayers();
			}

			return result;
		}

		public override void Clear()
		{
			base.Clear();

			ClearLayers();
		}

		private void Update()
		{
			if (!_state)
			{
				return;
			}

			for (int i = 0, l = _layers.Length; i < l; i++)
			{
				_layers[i].Refresh(_checkVisibility);
			}
		}

		private void ClearLayers()
		{
			for (int i = 0, l = _layers.Length; i < l; i++)
			{
				_layers[i].Clear();
			}
		}
	}
}
