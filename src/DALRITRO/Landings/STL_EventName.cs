/*
 * Thirteen event names numbered in order. FoxUnlockYesEnd and FoxUnlockNoEnd are 3 and 4, and
 * IgnoreUnlockSkip is last at 12.
 */
namespace DALRITRO.Landings
{
    public enum STL_EventName
    {
        LockScene,
        QuestClueEnd,
        ArrivalEnd,
        FoxUnlockYesEnd,
        FoxUnlockNoEnd,
        BossEnd,
        PlayCricketSound,
        StopCricketSound,
        ChuTurnToLeftLook,
        ChuTurnToLeftAndTalk,
        ChuTurnToLeft,
        OpenChoicePopup,
        IgnoreUnlockSkip,
    }
}
