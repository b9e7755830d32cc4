/*
 * Fourteen weather types, from None at 0 to Tornado at 13; reordering them changes their integer
 * values.
 */
namespace Weather
{
    public enum WeatherType
    {
        None,
        Aurora,
        Clear,
        Cloudy,
        MeteorShower,
        DrippingRain,
        Rainbow,
        SpecialRainbow,
        Rain,
        Snow,
        Windy,
        Dust,
        Sakura,
        Tornado,
    }
}
