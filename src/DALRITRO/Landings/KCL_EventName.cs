/*
 * Fifteen event names numbered in order. ArrivalEnd is 4 here, as in DDL_EventName, because both
 * enums begin with the same four names.
 */
namespace DALRITRO.Landings
{
    public enum KCL_EventName
    {
        LockScene,
        QuestClueEnd,
        ChuTurnToLeftAndTalk,
        ChuTurnToLeft,
        ArrivalEnd,
        RobotUnlockStart,
        RobotUnlockEnd,
        BossEnd,
        CarSpiritMoveToChu,
        CarSpiritMoveToBox,
        CarHorn,
        ChuMoveToKettle,
        KettleLift,
        KettlePourOut,
        ChuSauceParticles,
    }
}
