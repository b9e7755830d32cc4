/*
 * Valley wall-split variant that adds a forest area, tree, cloud and meteorite controllers, a sky
 * sprite and child effects. All of these are initialized once with its preset, after the base
 * setup. The stretchable sky is registered as a camera subordinate at instantiation. Each spawn
 * runs the base spawn and then re-randomizes the four controllers; each push also clears the
 * meteorite controller.
 */
using Decorations.WallSplit;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

public class ValleyWallSplitDecoration : BaseWallSplitDecoration
{
    [SerializeField]
    private ValleyWallSplitDecorationPreset _preset;

    [Header("Valley"), SerializeField]
    private ValleyWallSplitForestArea _forestArea;

    [SerializeField]
    private ValleyWallSplitTreesController _treeController;

    [SerializeField]
    private ValleyWallSplitCloudController _cloudController;

    [SerializeField]
    private ValleyWallSplitMeteoriteController _meteoriteController;

    [Header("Sky"), SerializeField]
    private SpriteRenderer _sky;

    [SerializeField]
    private WunderCameraStretchableSprite _skyStretch;

    protected override BaseWallSplitDecorationPreset basePreset => _preset;

    public override void OnInstantiate()
    {
        base.OnInstantiate();
        InitSky();
        InitRandomizables();
    }

    public override void OnPush()
    {
        base.OnPush();
        // Meteorites are cleared when the instance returns to the pool; the other controllers are
        // only re-randomized on the next spawn.
        _meteoriteController.Clear();
    }

    public override void OnSpawn(Vector3 point)
    {
        base.OnSpawn(point);
        Randomize();
    }

    private void Randomize()
    {
        _forestArea.Randomize();
        _treeController.Randomize();
        _cloudController.Randomize();
        _meteoriteController.Randomize();
    }

    private void InitSky()
    {
        UnitySemiSingleton<BaseRaceManager>.I.camera.AddSubordinate(_skyStretch);
        _sky.sprite = _preset.skySprite;
    }

    private void InitRandomizables()
    {
        _forestArea.Init(_preset);
        _treeController.Init(_preset);
        _cloudController.Init(_preset);
        _meteoriteController.Init(_preset);
        InitEffects();
    }

    private void InitEffects()
    {
        // Effects are collected from the children at init time; effects added later do not receive
        // the preset.
        var effects = GetComponentsInChildren<ValleyWallSplitEffect>();
        foreach (var effect in effects)
        {
            effect.Init(_preset);
        }
    }
}
