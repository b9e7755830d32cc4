/*
 * Item contract with a read-only id, type and prefab, plus a settable amount.
 */
namespace DALRITRO.Items
{
    public interface IItem
    {
        int id { get; }
        ItemType type { get; }
        int amount { get; set; }
        SlotItem prefab { get; }
    }
}
