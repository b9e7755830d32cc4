/*
 * Four pet states: In is the default 0, then Out 1, Appearing 2 and Disappearing 3.
 */
namespace DALRITRO.Landings
{
    public enum TamePetState
    {
        In,
        Out,
        Appearing,
        Disappearing,
    }
}
