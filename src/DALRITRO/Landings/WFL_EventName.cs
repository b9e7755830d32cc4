/*
 * Eighteen event names numbered 0 to 17. Besides the scene markers, it holds walk, counter, crow
 * and owl action values, with OwlFlyAway last.
 */
namespace DALRITRO.Landings
{
    public enum WFL_EventName
    {
        LockScene,
        QuestClueEnd,
        ArrivalEnd,
        OwlMeetEnd,
        OwlUnlockEnd,
        CrowBackEnd,
        BossEnd,
        PlayCricketSound,
        StopCricketSound,
        ChuTurnToLeftAndTalk,
        ChuTurnToLeft,
        ChuWalk,
        ShowBlueberryCounter,
        HideBlueberryCounter,
        CrowEat,
        CrowFlyAway,
        OwlTurn,
        OwlFlyAway,
    }
}
