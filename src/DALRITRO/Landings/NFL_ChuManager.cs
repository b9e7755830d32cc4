/*
 * Landing-specific subclass that adds nothing to LND_ChuManager.
 */
namespace DALRITRO.Landings
{
  public class NFL_ChuManager : LND_ChuManager
  {
  }
}
