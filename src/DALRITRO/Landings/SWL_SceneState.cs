/*
 * Five scene states; Girlfriend sits between Usual and BeforeBoss, at 2.
 */
namespace DALRITRO.Landings
{
    public enum SWL_SceneState
    {
        Arrival,
        Usual,
        Girlfriend,
        BeforeBoss,
        Boss,
    }
}
