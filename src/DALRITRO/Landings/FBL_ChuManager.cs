/*
 * Subclasses LND_ChuManager without adding or overriding any members.
 */
namespace DALRITRO.Landings
{
public class FBL_ChuManager : LND_ChuManager
{
}
}
