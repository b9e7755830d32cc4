/*
 * Binds the fence pool singleton to scarecrows, giving them their own scene-wide instance.
 */
using DALRITRO.Utilities;

namespace Obstacles.FenceInternal
{

public class ScarecrowPool : BaseFencePool<ScarecrowPool, Scarecrow> { }

} // namespace Obstacles.FenceInternal
