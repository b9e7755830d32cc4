/*
 * Seventeen event names numbered 0 to 16 in declared order. The last three end in Init, Repeat and
 * Complete, matching the members of DDL_CarDialogueState.
 */
namespace DALRITRO.Landings
{
    public enum DDL_EventName
    {
        LockScene,
        QuestClueEnd,
        ChuTurnToLeftAndTalk,
        ChuTurnToLeft,
        ArrivalEnd,
        BossEnd,
        ChameleonMeetEnd,
        ChameleonUnlockEnd,
        CarHorn,
        SpolohMoveToTomb,
        TombEnd,
        ChuWalkToSpoloh,
        ShowTombBacklight,
        ChuForceIdle,
        CarRestoreInitEnd,
        CarRestoreRepeatEnd,
        CarRestoreCompleteEnd,
    }
}
