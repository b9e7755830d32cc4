/*
 * Two content spots: Race is the default 0 and Other is 1.
 */
namespace TravelBook
{
    public enum ContentSpot
    {
        Race,
        Other,
    }
}
