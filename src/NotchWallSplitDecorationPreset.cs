/*
 * Wall-split preset that adds notch sprites. The serialized array is copied into a public
 * non-serialized field when CopySerialized runs.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(
menuName = "ScriptableObjects/Race/Decorations/Presets/NotchWallSplitDecorationPreset",
fileName = "NotchWallSplitDecorationPreset")]
public class NotchWallSplitDecorationPreset : BaseWallSplitDecorationPreset
{
    [Header("Notch")]
    [SerializeField] private Sprite[] _notchSprites = null;

    // BOOTSTRAP
    [NonSerialized] public Sprite[] notchSprites;
    //

    protected override bool CopySerialized()
    {
        notchSprites = _notchSprites.Copy<Sprite>();

        return true;
    }
}
