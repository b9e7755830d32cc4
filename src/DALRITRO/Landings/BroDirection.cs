/*
 * Two directions: Right is 0, the default, and Left is 1.
 */
namespace DALRITRO.Landings
{
    public enum BroDirection
    {
        Right,
        Left,
    }
}
