/*
 * Five scene states, from Arrival at 0 through Boss at 4.
 */
namespace DALRITRO.Landings
{
    public enum STL_SceneState
    {
        Arrival,
        FoxUnlock,
        Usual,
        BeforeBoss,
        Boss,
    }
}
