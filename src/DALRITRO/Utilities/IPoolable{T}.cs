/*
 * The self-referencing constraint makes each poolable hold a pool typed to its own implementing
 * type.
 */
namespace DALRITRO.Utilities
{
    public interface IPoolable<T> : IPoolable where T : IPoolable<T>
    {
        IPool<T> pool { get; set; }
    }
}
