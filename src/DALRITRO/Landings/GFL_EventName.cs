/*
 * Thirteen event names numbered in order. Shared names take their own values here, so BossEnd is
 * 8, while in DDL_EventName it is 5.
 */
namespace DALRITRO.Landings
{
    public enum GFL_EventName
    {
        LockScene,
        QuestClueEnd,
        ArrivalEnd,
        FerretMeetEnd,
        FerretUnlockStart,
        FerretUnlockEnd,
        FerretQuestDialogueStart,
        FerretQuestDialogueEnd,
        BossEnd,
        PlayCricketSound,
        StopCricketSound,
        ChuTurnToLeftAndTalk,
        ChuTurnToLeft,
    }
}
