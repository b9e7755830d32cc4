/*
 * Empty abstract preset that surface effect group types derive from.
 */
namespace Race
{
	public abstract class BasePetSurfaceEffectGroup : BasePreset
	{
	}
}
