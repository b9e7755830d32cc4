/*
 * Settings for a totem obstacle. After Unity deserializes the asset, CopySerialized copies the
 * protected serialized fields into public non-serialized ones that callers use. Those public
 * fields are never written back, so runtime changes to them are not saved.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/TotemPreset")]
public class TotemPreset : ScriptableObject, ISerializationCallbackReceiver
{
    public int mushroomsCount => _mushroomsCountRange.Random (true);

    [SerializeField, MinMaxRange (0f, 6f), Tooltip ("Inclusive")] 
    protected IntRange _partsCountRange = new IntRange (4, 6);
    [System.NonSerialized]
    public IntRange partsCountRange;

    [SerializeField, Tooltip ("How many parts above hit section are collapsed. -1 for all.")] 
    protected IntReference _goatPartsCount;
    [System.NonSerialized]
    public IntReference goatPartsCount;
    
    [SerializeField, Tooltip ("Inclusive")] 
    protected IntRange _mushroomsCountRange = new IntRange (20, 30);

    public void OnAfterDeserialize()
    {
        CopySerialized();
    }

    public void OnBeforeSerialize()
    {
    }

    /// <summary>
    /// Virtual so derived presets can copy extra fields; an override should call the base to keep
    /// these two assigned.
    /// </summary>
    protected virtual void CopySerialized()
    {
        goatPartsCount = _goatPartsCount;
        partsCountRange = _partsCountRange;
    }
}
