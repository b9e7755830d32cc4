/*
 * Five car states; IsBeingPulled is 0, so an unset value reads as that state.
 */
namespace DALRITRO.Landings
{
    public enum LND_CarState
    {
        IsBeingPulled,
        IsBroken,
        IsBeingRepaired,
        IsRepaired,
        IsWorking,
    }
}
