/*
 * Redeclares probability with new and adds a setter; one public read-write property in an
 * implementing class satisfies both declarations.
 */
namespace DALRITRO.Utilities
{
    public interface IModifiableProbable : IProbable
    {
        new float probability { get; set; }
    }
}
