/*
 * Kele variant adding nothing to KCL_KeleBase's positioning and trigger behaviour.
 */
namespace DALRITRO.Landings
{
    public class KCL_KeleCook : KCL_KeleBase
    {

    }
}
