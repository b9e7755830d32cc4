/*
 * Wall-split variant whose preset drives the base rocks. After the base spawn, it assigns a random
 * notch sprite from the preset on each spawn.
 */
using Decorations.WallSplit;
using DALRITRO.Utilities;
using UnityEngine;

public class NotchWallSplitDecoration : BaseWallSplitDecoration
{
    [SerializeField]
    private NotchWallSplitDecorationPreset _preset;

    [Header("Notch"), SerializeField]
    private SpriteRenderer _notch;

    protected override BaseWallSplitDecorationPreset basePreset => _preset;

    public override void OnSpawn(Vector3 point)
    {
        base.OnSpawn(point);
        Randomize();
    }

    private void Randomize()
    {
        _notch.sprite = _preset.notchSprites.Random();
    }
}
