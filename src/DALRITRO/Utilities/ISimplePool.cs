/*
 * Generic pool with Push, Pop and size; unlike IPool<T>, it places no constraint on T.
 */
namespace DALRITRO.Utilities
{
    public interface ISimplePool<T>
    {
        void Push(T poolable);
        T Pop();
        int size { get; }
    }
}
