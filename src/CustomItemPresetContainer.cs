/*
 * Asset listing custom item presets, editable in the inspector and read as an array through items.
 */
using System;

using UnityEngine;


[CreateAssetMenu(menuName = "ScriptableObjects/Items/Custom/CustomItemPresetContainer")]
public class CustomItemPresetContainer : ScriptableObject
{
    [SerializeField]
    private CustomItemPresetList _items = new CustomItemPresetList();

    public CustomItemPreset[] items
    {
        get
        {
            return _items.list;
        }
    }

    /// <summary>
    /// A closed subclass gives Unity's serializer a non-generic type for the field.
    /// </summary>
    [Serializable]
    public class CustomItemPresetList : CustomPropertyArray<CustomItemPreset> { }
}
