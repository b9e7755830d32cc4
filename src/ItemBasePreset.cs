/*
 * Abstract base for item presets: it holds an inspector-set id, amount and slot prefab, and leaves
 * the item type to each subclass.
 */
using UnityEngine;

using DALRITRO.Items;


public abstract class ItemBasePreset : ScriptableObject
{
    [Header("ItemBasePreset")]
    [SerializeField]
    private int _id;

    [SerializeField]
    private int _amount;

    [SerializeField]
    private SlotItem _prefab;

    public int id
    {
        get
        {
            return _id;
        }
    }
    public int amount
    {
        get
        {
            return _amount;
        }
    }
    public SlotItem prefab
    {
        get
        {
            return _prefab;
        }
    }

    /// <summary>
    /// Each subclass returns a fixed value; for example, CustomItemPreset returns Custom.
    /// </summary>
    public abstract ItemType type { get; }
}
