/*
 * Holds the last day part and weather types; the types default to an empty array.
 */
namespace Weather
{
    public class WeatherStorage
    {
        #region FIELDS
        
        public DayPart lastDaypart;
        public WeatherType[] lastWeatherTypes = new WeatherType[0];

        #endregion
    }
}
