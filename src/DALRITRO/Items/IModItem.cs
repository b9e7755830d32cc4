/*
 * Extends the item contract with a modificator name, a probability and an isNormalizable flag, all
 * read-only.
 */
namespace DALRITRO.Items
{
    public interface IModItem : IItem
    {
        ModificatorName modName { get; }
        float probability { get; }
        bool isNormalizable { get; }
    }
}
