/*
 * Behaves as RaceRainbow but reports the SpecialRainbow weather type.
 */
namespace Weather
{
	public class SpecialRaceRainbow : RaceRainbow
	{
		protected SpecialRaceRainbow()
		{
			_type = WeatherType.SpecialRainbow;
		}
	}
}
