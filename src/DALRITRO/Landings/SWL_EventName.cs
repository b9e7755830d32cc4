/*
 * Ten event names numbered 0 to 9, ending with PresentFlowers at 9.
 */
namespace DALRITRO.Landings
{
    public enum SWL_EventName
    {
        LockScene,
        QuestClueEnd,
        ChuTurnToLeftAndTalk,
        ChuTurnToLeft,
        ArrivalEnd,
        BossEnd,
        GirlfriendEnd,
        PlayCricketSound,
        StopCricketSound,
        PresentFlowers,
    }
}
