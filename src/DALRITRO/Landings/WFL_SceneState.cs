/*
 * Eight scene states; CrowBack at 4 comes just before Usual at 5.
 */
namespace DALRITRO.Landings
{
    public enum WFL_SceneState
    {
        Arrival,
        AfterArrival,
        OwlMeet,
        OwlUnlock,
        CrowBack,
        Usual,
        BeforeBoss,
        Boss,
    }
}
