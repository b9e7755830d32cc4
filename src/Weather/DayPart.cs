/*
 * Three day parts: Default is 0, then Day and Evening.
 */
namespace Weather
{
    public enum DayPart
    {
        Default,
        Day,
        Evening,
    }
}
