/*
 * Three pet dialogue states: New is the default 0, followed by Selected and Completed.
 */
namespace DALRITRO.Landings
{
    public enum LND_PetDialogueState
    {
        New,
        Selected,
        Completed,
    }
}
