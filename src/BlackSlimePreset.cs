/*
 * Holds the tuning values for a black slime oil obstacle as a Unity asset, which can be created
 * from the Assets menu through CreateAssetMenu. Most properties are plain getters over private
 * serialized fields. Several properties instead call Random() on a FloatRange or GetLucky() on a
 * float each time they are read, so every read is a fresh call. A caller that needs one value
 * across frames must store the result. The class has no setters or methods and only serves reads.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/BlackSlimePreset",
    fileName = "BlackSlimePreset")]
public class BlackSlimePreset : ScriptableObject
{
    public bool isDebugNotFatal = true;
    // oil flops
    [Header("OilFlops")]
    [SerializeField]
    private FloatRange _oilFlopSpeedFactorRange = new FloatRange(0.8f, 1.2f);
    /// <summary>
    /// Calls Random() again on every access, so read it once and keep the result if one factor must
    /// apply to several flops.
    /// </summary>
    public float oilFlopSpeedFactor => _oilFlopSpeedFactorRange.Random();

    [SerializeField]
    private FloatRange _oilFlopDelayRange = new FloatRange(0.25f, 1f);
    public float oilFlopDelay => _oilFlopDelayRange.Random();

    // oil bubble
    [Header("OilBubble")]
    [SerializeField]
    private FloatRange _oilBubbleHeightRange = new FloatRange(0f, 0.5f);
    public float oilBubbleHeight => _oilBubbleHeightRange.Random();
    /// <summary>
    /// Exposes the range itself next to oilBubbleHeight, for callers that need its bounds rather
    /// than a drawn height.
    /// </summary>
    public FloatRange oilBubbleHeightRange => _oilBubbleHeightRange;

    [SerializeField]
    private float _oilBubbleFloatingAmp = 0.05f;
    public float oilBubbleFloatAmp => _oilBubbleFloatingAmp;

    [SerializeField]
    private FloatRange _oilBubbleFloatFreqRange = new FloatRange(0.4f, 0.6f);
    public float oilBubbleFloatFreq => _oilBubbleFloatFreqRange.Random();

    [SerializeField]
    private FloatRange _oilBubbleFloatForceRange = new FloatRange(0.1f, 1f);
    /// <summary>
    /// Only the range is exposed here: unlike the frequency above, no drawn value is offered, so
    /// the caller decides how to sample it.
    /// </summary>
    public FloatRange oilBubbleFloatForceRange => _oilBubbleFloatForceRange;

    // areas
    [Header("Areas")]
    [SerializeField]
    private FloatRange _leftAreaRange = new FloatRange(0.2f, 0.6f);
    public float leftArea => _leftAreaRange.Random();

    [SerializeField]
    private FloatRange _rightAreaRange = new FloatRange(1.2f, 1.6f);
    public float rightArea => _rightAreaRange.Random();

    [SerializeField, Range(0f, 1f)]
    private float _oilBubbleOnTheLeftProbability = 0.5f;

    /// <summary>
    /// Range limits the Inspector value to 0..1. GetLucky is called anew on each read, so read it
    /// once per bubble if the side must stay fixed.
    /// </summary>
    public bool isBubbleOnTheLeft => _oilBubbleOnTheLeftProbability.GetLucky();

    // puddle
    [Header("OilPuddle")]
    [SerializeField]
    private float _oilPuddleViscosity = 0.1f;
    public float oilPuddleViscosity => _oilPuddleViscosity;

    // vehicle
    [Header("VehicleStuck")]
    [SerializeField]
    private float _speedUpDuration = 1f;
    public float speedUpDuration => _speedUpDuration;
    [SerializeField]
    private float _slowDownDuration = 1f;
    public float slowDownDuration => _slowDownDuration;
    [SerializeField]
    private float _jumpDownDuration = 1f;
    public float jumpDownDuration => _jumpDownDuration;
    [SerializeField]
    private float _jumpDownDelay = 1f;
    public float jumpDownDelay => _jumpDownDelay;
    [SerializeField]
    private float _failDelay = 0.5f;
    public float failDelay => _failDelay;

    // camera
    [Header("Camera")]
    [SerializeField]
    private Vector2 _cameraFollowerInfluence = new Vector2(4f, 0f);
    public Vector2 cameraFollowerInfluence => _cameraFollowerInfluence;
    [SerializeField]
    private float _cameraFollowerInDuration = 0.5f;
    public float cameraFollowerInDuration => _cameraFollowerInDuration;
    [SerializeField]
    private float _cameraFollowerOutDuration = 0.5f;
    public float cameraFollowerOutDuration => _cameraFollowerOutDuration;
}
