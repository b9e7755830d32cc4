/*
 * Seven scene states, from Arrival at 0 to Boss at 6.
 */
namespace DALRITRO.Landings
{
    public enum RML_SceneState
    {
        Arrival,
        AfterArrival,
        GoatMeet,
        GoatUnlock,
        Usual,
        BeforeBoss,
        Boss,
    }
}
