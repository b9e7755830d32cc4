/*
 * Asset wrapping an inspector-editable list of art presets and exposing it as an array.
 */
using System;

using UnityEngine;


[CreateAssetMenu(menuName = "ScriptableObjects/Items/Art/ArtItemPresetContainer")]
public class ArtItemPresetContainer : ScriptableObject
{
    [SerializeField]
    private ArtItemPresetList _arts = new ArtItemPresetList();

    public ArtItemPreset[] arts
    {
        get
        {
            return _arts.list;
        }
    }

    /// <summary>
    /// A closed subclass gives Unity's serializer a non-generic type for the field.
    /// </summary>
    [Serializable]
    public class ArtItemPresetList : CustomPropertyArray<ArtItemPreset> { }
}
