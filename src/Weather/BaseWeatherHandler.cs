using UnityEngine;

namespace Weather
{
	/// <summary>
	/// Scene hook told by the WeatherController whenever a weather begins or ends.
	/// </summary>
	public abstract class BaseWeatherHandler : MonoBehaviour
	{
		public abstract void OnWeatherBegin(BaseWeather weather);

		public abstract void OnWeatherEnd(BaseWeather weather);
	}
}
