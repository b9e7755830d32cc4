/*
 * Pooled object contract: a settable isInPool flag and three parameterless hooks for instantiate,
 * push and pop.
 */
namespace DALRITRO.Utilities
{
    public interface IPoolable
    {
        bool isInPool { get; set; }
        void OnInstantiate();
        void OnPush();
        void OnPop();
    }
}
