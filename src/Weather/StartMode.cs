/*
 * Six start modes, from Race at 0 to Manual at 5, three of them prefixed Auto.
 */
namespace Weather
{
    public enum StartMode
    {
        Race,
        Landing,
        AutoRandom,
        AutoStored,
        AutoStoredOrRandom,
        Manual,
    }
}
