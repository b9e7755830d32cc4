/*
 * Eight scene states, with WestChest and BrokenBridge after Boss at 6 and 7.
 */
namespace DALRITRO.Landings
{
    public enum GFL_SceneState
    {
        Arrival,
        AfterArrival,
        FerretMeet,
        Usual,
        BeforeBoss,
        Boss,
        WestChest,
        BrokenBridge,
    }
}
