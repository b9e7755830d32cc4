/*
 * Twelve event names numbered in order, with GoatBaa at 5 and the flower counter show and hide
 * values at 9 and 10.
 */
namespace DALRITRO.Landings
{
    public enum RML_EventName
    {
        LockScene,
        QuestClueEnd,
        ArrivalEnd,
        GoatMeetEnd,
        GoatUnlockEnd,
        GoatBaa,
        BossEnd,
        ChuTurnToLeftAndTalk,
        ChuTurnToLeft,
        ShowFlowerCounter,
        HideFlowerCounter,
        WitchDoctorFlyAway,
    }
}
