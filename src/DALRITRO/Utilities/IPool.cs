/*
 * Non-generic pool view that exposes only a read-only size.
 */
namespace DALRITRO.Utilities
{
    public interface IPool
    {
        int size { get; }
    }
}
