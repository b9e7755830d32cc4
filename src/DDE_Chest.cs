/*
 * Unlocks like any locked object, then tells the manager that the search state is now false.
 */
using DALRITRO.Utilities;

public class DDE_Chest : DDE_LockedObject
{
    public override void UseKey()
    {
        base.UseKey();
        UnitySemiSingleton<DDE_Manager>.I.RaiseSearchStateEvent(false);
    }
}
