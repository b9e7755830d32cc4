/*
 * Three content states: Locked is 0, Unlocked 1 and Posted 2.
 */
namespace TravelBook
{
    public enum ContentState
    {
        Locked,
        Unlocked,
        Posted,
    }
}
