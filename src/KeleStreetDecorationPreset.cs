/*
 * Asset of settings for Kele street rows and their signs: row height and offsets, the block and
 * rope sprites, the sign prefab and its back padding, and timing ranges for the sign animations.
 * Getters backed by a range, container or gradient return a new random pick on every read, so a
 * caller that needs a stable value must read it once and store it.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Decorations/Presets/KeleStreetDecorationPreset",
    fileName = nameof(KeleStreetDecorationPreset))]
public class KeleStreetDecorationPreset : ScriptableObject
{
    [SerializeField]
    private float _rowMinHeight = 2.5f;

    [SerializeField, MinMaxRange(-1, 1)]
    private FloatRange _rowXOffsetRange = new FloatRange(-.5f, .5f);

    [SerializeField, MinMaxRange(-1, 1)]
    private FloatRange _rowYOffsetRange = new FloatRange(0, .5f);

    [SerializeField]
    private RawSpriteContainer _blockContainer;

    [SerializeField]
    private Sprite _ropeSprite;

    [SerializeField]
    private KeleStreetSign _signPrefab;

    /// <summary>
    /// Added to the text sprite's width to size the sign back; the height padding below works the
    /// same way.
    /// </summary>
    [SerializeField]
    private float _signBackExtraWidth = .15f;

    [SerializeField]
    private float _signBackExtraHeight = .04f;

    [SerializeField]
    private RawSpriteContainer _signTextContainer;

    [SerializeField]
    private FloatRange _signBlinkPeriodRange = new FloatRange(.4f, 1f);

    [SerializeField]
    private FloatRange _signColorPeriodRange = new FloatRange(.5f, 1);

    /// <summary>
    /// Fraction of a blink period that the text is shown; 0.7 with a 1 s period means 0.7 s shown
    /// and 0.3 s hidden.
    /// </summary>
    [SerializeField]
    private FloatRange _signBlinkShowRatioRange = new FloatRange(.6f, .8f);

    /// <summary>
    /// Height units per second; the slide duration is the sign height divided by this value.
    /// </summary>
    [SerializeField]
    private FloatRange _signSlideSpeedRange = new FloatRange(.1f, .2f);

    [SerializeField]
    private FloatRange _signSlideDelayRange = new FloatRange(1f, 2f);

    [SerializeField]
    private Gradient _signColors;

    public Sprite blockSprite => _blockContainer.sprites.Random();

    public float rowMinHeight => _rowMinHeight;

    public float rowXOffset => _rowXOffsetRange.Random();

    public float rowYOffset => _rowYOffsetRange.Random();

    public Sprite ropeSprite => _ropeSprite;

    public KeleStreetSign signPrefab => _signPrefab;

    public float signBackExtraWidth => _signBackExtraWidth;

    public float signBackExtraHeight => _signBackExtraHeight;

    public Sprite signTextSprite => _signTextContainer.sprites.Random();

    public float signBlinkPeriod => _signBlinkPeriodRange.Random();

    public float signColorPeriod => _signColorPeriodRange.Random();

    public float signBlinkShowRatio => _signBlinkShowRatioRange.Random();

    public float signSlideSpeed => _signSlideSpeedRange.Random();

    public float signSlideDelay => _signSlideDelayRange.Random();

    /// <summary>
    /// Color sampled at a random point along the gradient.
    /// </summary>
    public Color signColor => _signColors.Evaluate(RandomUtility.fromZeroToOne);
}
