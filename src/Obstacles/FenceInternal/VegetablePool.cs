/*
 * Binds the fence pool singleton to vegetables, giving them their own scene-wide instance.
 */
using DALRITRO.Utilities;

namespace Obstacles.FenceInternal
{

public class VegetablePool : BaseFencePool<VegetablePool, Vegetable> { }

} // namespace Obstacles.FenceInternal
