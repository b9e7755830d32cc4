namespace Weather
{
	/// <summary>
	/// Flakes that give way to rain: while the scene's rain is on, they stop emitting, and they
	/// emit again when the rain ends if the weather is still on.
	/// </summary>
	public abstract class BaseRainDependentFlakyWeather : BaseFlakyWeather
	{
		private bool _isRaining;

		public override void Init(WeatherController owner, WeatherController.Exposed exposed)
		{
			base.Init(owner, exposed);

			_owner.onBegin += OnWeatherBegin;
			_owner.onEnd += OnWeatherEnd;
		}

		public override void Clear()
		{
			base.Clear();

			_owner.onBegin -= OnWeatherBegin;
			_owner.onEnd -= OnWeatherEnd;
		}

		protected override void BeginInternal()
		{
			if (!_isRaining)
			{
				base.BeginInternal();
			}
		}

		private void OnWeatherBegin(WeatherType type)
		{
			if (WeatherType.Rain == type)
			{
				_isRaining = true;

				if (_state)
				{
					EndInternal();
				}
			}
		}

		private void OnWeatherEnd(WeatherType type)
		{
			if (WeatherType.Rain == type)
			{
				_isRaining = false;

				if (_state)
				{
					base.BeginInternal();
				}
			}
		}
	}
}
