/*
 * Ten scene states in declared order, from Arrival at 0 to Boss at 9, so reordering changes every
 * later value.
 */
namespace DALRITRO.Landings
{
    public enum DDL_SceneState
    {
        Arrival,
        BeforeCarRestore,
        CarRestore,
        AfterCarRestore,
        ChameleonMeet,
        ChameleonUnlock,
        Tomb,
        Usual,
        BeforeBoss,
        Boss,
    }
}
