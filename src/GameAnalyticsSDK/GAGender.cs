/*
 * Gender values, with Undefined first so that it is the zero default.
 */
namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined,
        male,
        female
    }
}
