/*
 * KCL_KeleBase subclass with no added members; its behaviour comes solely from the base.
 */
namespace DALRITRO.Landings
{
    public class KCL_KeleIdleWithCase : KCL_KeleBase
    {

    }
}
