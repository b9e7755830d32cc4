/*
 * Typed pool that adds Push to the size inherited from IPool; it declares no pop method.
 */
namespace DALRITRO.Utilities
{
    public interface IPool<T> : IPool where T : IPoolable
    {
        void Push(T poolable);
    }
}
