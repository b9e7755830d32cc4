/*
 * Two scene states: Arrival, the default 0, and Usual at 1.
 */
namespace DALRITRO.Landings
{
    public enum FBL_SceneState
    {
        Arrival,
        Usual,
    }
}
