namespace Weather
{
	/// <summary>
	/// Light rain of single drops: camera-pinned particles that play while the weather is on.
	/// </summary>
	public class DrippingRain : BaseFlakyWeather
	{
		protected DrippingRain()
		{
			_type = WeatherType.DrippingRain;
		}
	}
}
