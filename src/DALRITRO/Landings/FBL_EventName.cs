/*
 * Two event names: ArrivalEnd is 0 and ChuTurnToLeftAndTalk is 1.
 */
namespace DALRITRO.Landings
{
    public enum FBL_EventName
    {
        ArrivalEnd,
        ChuTurnToLeftAndTalk,
    }
}
