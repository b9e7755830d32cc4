/*
 * Three car dialogue stages: Init is 0, Repeat is 1 and Complete is 2.
 */
namespace DALRITRO.Landings
{
    public enum DDL_CarDialogueState
    {
        Init,
        Repeat,
        Complete,
    }
}
