/*
 * Concrete task entry that uses the base behaviour unchanged.
 */
namespace DALRITRO.Landings
{
    public class LND_Task : LND_BaseTask
    {
        
    }
}
