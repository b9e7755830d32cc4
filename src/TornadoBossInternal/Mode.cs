/*
 * Two modes: Follow, the default 0, and KeepSpeed at 1.
 */
namespace TornadoBossInternal
{
    public enum Mode
    {
        Follow,
        KeepSpeed,
    }
}
