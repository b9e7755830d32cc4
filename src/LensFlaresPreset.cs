/*
 * An asset that holds a list of lens flare presets and exposes it as an array.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/LensFlaresPreset")]
public class LensFlaresPreset : ScriptableObject
{
    [SerializeField]
    private LensFlares.FlarePresetList   _presets;
    
    public  LensFlares.FlarePreset[]     presets
    {
        get { return _presets.list; }
    }
}
