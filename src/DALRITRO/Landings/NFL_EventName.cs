/*
 * Nine event names numbered 0 to 8; unlike most landing event enums, it has no ArrivalEnd.
 */
namespace DALRITRO.Landings
{
    public enum NFL_EventName
    {
        LockScene,
        QuestClueEnd,
        ShopEnd,
        WolfShow,
        CallboardNeonSign,
        CallboardEnd,
        BossEnd,
        ChuTurnToLeftAndTalk,
        ChuTurnToLeft,
    }
}
