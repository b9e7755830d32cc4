/*
 * Read-only float probability, the base that IModifiableProbable extends with a setter.
 */
namespace DALRITRO.Utilities
{
    public interface IProbable
    {
        float probability { get; }
    }
}
