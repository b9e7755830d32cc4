/*
 * Four repair box states, with None at 0 followed by Wait, Repair and Go.
 */
namespace DALRITRO.Landings
{
    public enum LND_RepairBoxState
    {
        None,
        Wait,
        Repair,
        Go,
    }
}
