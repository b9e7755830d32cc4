/*
 * Concrete task manager that uses the base behaviour unchanged.
 */
namespace DALRITRO.Landings
{
    public class LND_TaskManager : LND_BaseTaskManager
    {

    }
}
