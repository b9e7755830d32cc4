/*
 * Preset for valley wall-split decorations: trees, meteorites, clouds, sky and tinted materials.
 * Init decides whether this run is a meteorite shower, snapshots the base cloud and tintable
 * materials, and overwrites them with the matching normal or meteorite variant. Clear restores the
 * base materials from those snapshots, so it must follow Init. CopySerialized copies the tree,
 * meteorite and cloud settings into public non-serialized fields. The shower chance, sky sprites
 * and materials are read directly instead.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;

[CreateAssetMenu(
menuName = "ScriptableObjects/Race/Decorations/Presets/ValleyWallSplitDecorationPreset",
fileName = "ValleyWallSplitDecorationPreset")]
public class ValleyWallSplitDecorationPreset : BaseWallSplitDecorationPreset
{
    [Header("Trees")]
    [SerializeField] private Sprite[] _treeCrownSprites = null;
    [SerializeField] private Sprite[] _treeTrunkSprites = null;
    [SerializeField] private float _treeProbability = 0.5f;

    [Header("Meteorites")]
    [SerializeField] private Decorations.WallSplit.ValleyWallSplitMeteorite _meteoritePrefab = null;
    /// <summary>
    /// Limited to 0 to 1 in the inspector, and only used by Init to decide the shower.
    /// </summary>
    [SerializeField, Range(0f, 1f)] private float _meteoriteProbability = 0.5f;
    [SerializeField] private IntRange _meteoriteCountRange = new IntRange(5, 12);
    [SerializeField] private FloatRange _meteoriteSpeedRange = new FloatRange(1f, 1.5f);
    [SerializeField] WunderCameraShakerPreset _meteroriteCameraShakerPreset = null;
    [SerializeField] BaseVibrationPreset _meteoriteVibrationPreset = null;
    /// <summary>
    /// The default linear curve maps 0 to 0 and 1 to 1, so the factor equals its input.
    /// </summary>
    [SerializeField] private AnimationCurve _meteoriteShakeCliffFactorCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    [SerializeField] private AnimationCurve _meteoriteShakeCameraFactorCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

    [Header("Clouds")]
    [SerializeField, Range(0f, 1f)] private float _cloudRatio = 0.5f;
    [SerializeField] private FloatRange _cloudLengthRange = new FloatRange(0.4f, 0.6f);

    [Header("Sky")]
    [SerializeField] private Sprite _normalSky = null;
    [SerializeField] private Sprite _meteoriteSky = null;
    [SerializeField] private Material _baseCloudMaterial = null;
    [SerializeField] private Material _normalCloudMaterial = null;
    [SerializeField] private Material _meteoriteCloudMaterial = null;

    [Header("Tintables")]
    [SerializeField] private Material _baseTintableMaterial = null;
    [SerializeField] private Material _normalTintableMaterial = null;
    [SerializeField] private Material _meteoriteTintableMaterial = null;

    /// <summary>
    /// Set by Init. It stays false until Init runs, so skySprite returns the normal sky until then.
    /// </summary>
    private bool _isMeteoriteShower;
    private Material _orig_cloudMaterial;
    private Material _orig_tintableMaterial;

    // BOOTSTRAP
    [NonSerialized] public Sprite[] treeCrownSprites;
    [NonSerialized] public Sprite[] treeTrunkSprites;
    [NonSerialized] public float treeProbability;
    [NonSerialized] public Decorations.WallSplit.ValleyWallSplitMeteorite meteoritePrefab;
    [NonSerialized] public IntRange meteoriteCountRange;
    [NonSerialized] public FloatRange meteoriteSpeedRange;
    [NonSerialized] public WunderCameraShakerPreset meteroriteCameraShakerPreset;
    [NonSerialized] public BaseVibrationPreset meteoriteVibrationPreset;
    [NonSerialized] public AnimationCurve meteoriteShakeCliffFactorCurve;
    [NonSerialized] public AnimationCurve meteoriteShakeCameraFactorCurve;
    [NonSerialized] public float cloudRatio;
    [NonSerialized] public FloatRange cloudLengthRange;
    //

    public bool isMeteoriteShower => _isMeteoriteShower;
    public Sprite skySprite => _isMeteoriteShower ? _meteoriteSky : _normalSky;

    public void Init()
    {
        _isMeteoriteShower = RandomUtility.GetLucky(_meteoriteProbability);

        // Instantiate makes separate copies, so the original settings survive the in-place edits
        // below.
        _orig_cloudMaterial = Instantiate(_baseCloudMaterial);
        _orig_tintableMaterial = Instantiate(_baseTintableMaterial);

        var materialFrom = _isMeteoriteShower ? _meteoriteCloudMaterial : _normalCloudMaterial;
        // Edits the base material asset in place, so every renderer sharing it shows the chosen
        // variant until Clear runs.
        _baseCloudMaterial.CopyPropertiesAndShaderFromMaterial(materialFrom);

        materialFrom = _isMeteoriteShower ? _meteoriteTintableMaterial : _normalTintableMaterial;
        _baseTintableMaterial.CopyPropertiesAndShaderFromMaterial(materialFrom);
    }

    public void Clear()
    {
        // Depends on the snapshots made in Init. Without a prior Init, there is nothing to restore
        // from.
        _baseCloudMaterial.CopyPropertiesAndShaderFromMaterial(_orig_cloudMaterial);
        _baseTintableMaterial.CopyPropertiesAndShaderFromMaterial(_orig_tintableMaterial);
    }

    // BOOTSTRAP
    protected override bool CopySerialized()
    {
        // Copies only the serialized settings that decoration code reads at runtime. The
        // probability and materials used by Init are not included.
        treeCrownSprites = _treeCrownSprites.Copy<Sprite>();
        treeTrunkSprites = _treeTrunkSprites.Copy<Sprite>();

        treeProbability = _treeProbability;

        meteoritePrefab = _meteoritePrefab;
        meteoriteCountRange = _meteoriteCountRange;
        meteoriteSpeedRange = _meteoriteSpeedRange;
        meteroriteCameraShakerPreset = _meteroriteCameraShakerPreset;
        meteoriteVibrationPreset = _meteoriteVibrationPreset;
        meteoriteShakeCliffFactorCurve = _meteoriteShakeCliffFactorCurve.Clone();
        meteoriteShakeCameraFactorCurve = _meteoriteShakeCameraFactorCurve.Clone();

        // Serialized from the inspector's 0 to 1 slider.
        cloudRatio = _cloudRatio;
        cloudLengthRange = _cloudLengthRange;

        return true;
    }
}
