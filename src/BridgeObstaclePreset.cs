/*
 * Gathers the settings for a rope bridge obstacle as a Unity asset: layout, bar and rope prefabs,
 * tear and fall timing, camera moves, cliff delay and audio fades. Each value sits in a private
 * serialized field behind a read-only property, except length and shrinkLength, which compute a
 * value on every read. length snaps a random draw onto the xPosStep grid, so bridge size and
 * bridge positioning share one step. Fields marked FormerlySerializedAs still load values that
 * were saved under their older field names.
 */
using UnityEngine;
using Obstacles.BridgeInternal;
using UnityEngine.Serialization;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/BridgeObstaclePreset",
    fileName = "BridgeObstaclePreset")]
public class BridgeObstaclePreset : ScriptableObject
{
    // positioning
    [Header("Positioning")]
    [SerializeField]
    private Vector2 _originOffset = new Vector2(0.05f, 0.1f);
    /// <summary>
    /// Vector2 is a struct, so this returns a copy and callers cannot change the asset through it.
    /// </summary>
    public Vector2 originOffset => _originOffset;

    [SerializeField, Tooltip("Required to position bridge precisely close to ground slice border")]
    private float _xPosStep = 0.03f;
    public float xPosStep => _xPosStep;

    [SerializeField]
    private float _surfaceLengthShrink = 0.03f;
    public float surfaceLengthShrink => _surfaceLengthShrink;

    [SerializeField]
    private FloatRange _lengthRange = new FloatRange(2f, 4f);
    /// <summary>
    /// These are the raw bounds. Use length below when building, since it is stepped.
    /// </summary>
    public FloatRange lengthRange => _lengthRange;
    /// <summary>
    /// Rounds a random draw up to the next whole multiple of _xPosStep. For example, a draw of 2.5
    /// with a step of 0.03 gives 2.5 / 0.03 = 83.33, which is ceiled to 84, and 84 × 0.03 = 2.52.
    /// The result can therefore exceed the range's top by up to one step: a draw of 4.0 becomes 134
    /// × 0.03 = 4.02.
    /// </summary>
    public float length => Mathf.CeilToInt(_lengthRange.Random() / _xPosStep) * _xPosStep;

    [SerializeField]
    private float _sagging = 0.2f;
    public float sagging => _sagging;

    // bars
    [Header("Bars")]
    [SerializeField]
    private BridgeBar _barPrefab;
    /// <summary>
    /// This is a prefab reference only, and it stays null unless it is assigned in the asset.
    /// </summary>
    public BridgeBar barPrefab => _barPrefab;
    [SerializeField]
    private float _barSize = 0.1f;
    public float barSize => _barSize;
    [SerializeField, Range(0f, 1f), Tooltip("How many bars will vibrate when vehicle drives over")]
    private float _barVibroFillFactor = 1f;
    public float barVibroFillFactor => _barVibroFillFactor;
    [SerializeField, Tooltip("Length relative to initial length (aka percentage)")]
    private FloatRange _barShadowLengthRange = new FloatRange(0.8f, 1.2f);
    public FloatRange barShadowLengthRange => _barShadowLengthRange;
    [SerializeField]
    private FloatRange _barShadowAlphaRange = new FloatRange(0.7f, 1f);
    public FloatRange barShadowAlphaRange => _barShadowAlphaRange;

    // ropes
    [Header("Ropes")]
    [SerializeField]
    private BridgeRope _ropePrefab;
    public BridgeRope ropePrefab => _ropePrefab;
    [SerializeField, Range(0f, 1f), Tooltip("How many bars will have a rope attached")]
    private float _ropeFactor = 0.333f;
    public float ropeFactor => _ropeFactor;
    [SerializeField, Range(0f, 1f), Tooltip("Which part of the bridge the rope will cover")]
    private float _ropeBarFillFactor = 0.667f;
    public float ropeBarFillFactor => _ropeBarFillFactor;

    // tear
    [Header("Tear")]
    [SerializeField]
    private float _swingDuration = 2f;
    public float swingDuration => _swingDuration;
    [SerializeField]
    private AnimationCurve _swingCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve swingCurve => _swingCurve;
    [SerializeField]
    private FloatRange _shrinkLength = new FloatRange(0.9f, 1.1f);
    /// <summary>
    /// Unlike the other tear values, this draws a new value on every read.
    /// </summary>
    public float shrinkLength => _shrinkLength.Random();
    [SerializeField]
    private float _shrinkDuration = 2f;
    public float shrinkDuration => _shrinkDuration;
    [SerializeField]
    private AnimationCurve _shrinkCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public AnimationCurve shrinkCurve => _shrinkCurve;

    // fall
    [Header("Fall")]
    [SerializeField, Tooltip("Offset from the start of the bridge")]
    private float _fallZoneOffset = 2f;
    public float fallZoneOffset => _fallZoneOffset;
    [SerializeField, Tooltip("Offset from the end of the bridge")]
    private float _safeZoneOffset = 1f;
    public float safeZoneOffset => _safeZoneOffset;
    /// <summary>
    /// Assets saved with this field named _fallSpeed still load their value into it.
    /// </summary>
    [SerializeField, FormerlySerializedAs("_fallSpeed")]
    private float _barFallDelay = 0.04f;
    public float barFallDelay => _barFallDelay;
    [SerializeField]
    private float _fallDuration = 2f;
    public float fallDuration => _fallDuration;

    // camera
    [Header("Camera")]
    [SerializeField]
    private Vector2 _safeCameraFollowerInfluence = new Vector2(2f, 0f);
    public Vector2 safeCameraFollowerInfluence => _safeCameraFollowerInfluence;
    [SerializeField]
    private Vector2 _safeCameraFollowerOffset = new Vector2(-1f, 0f);
    public Vector2 safeCameraFollowerOffset => _safeCameraFollowerOffset;
    [SerializeField]
    private float _safeCameraFollowerDuration = 1.5f;
    public float safeCameraFollowerDuration => _safeCameraFollowerDuration;
    /// <summary>
    /// Together with the next field, this loads values saved under the unprefixed camera names.
    /// Those values now feed the danger pair, not the safe one.
    /// </summary>
    [SerializeField, FormerlySerializedAs("_cameraFollowerInfluence")]
    private Vector2 _dangerCameraFollowerInfluence = new Vector2(4f, 0f);
    public Vector2 dangerCameraFollowerInfluence => _dangerCameraFollowerInfluence;
    [SerializeField, FormerlySerializedAs("_cameraFollowerDuration")]
    private float _dangerCameraFollowerDuration = 1.5f;
    public float dangerCameraFollowerDuration => _dangerCameraFollowerDuration;
    /// <summary>
    /// These are stored values only. How the zoom factor and its out, keep and in durations combine
    /// is up to whatever reads this asset.
    /// </summary>
    [SerializeField]
    private float _zoomOut = 0.8f;
    public float zoomOut => _zoomOut;
    [SerializeField]
    private float _zoomOutDuration = 1f;
    public float zoomOutDuration => _zoomOutDuration;
    [SerializeField]
    private float _zoomInDuration = 1.5f;
    public float zoomInDuration => _zoomInDuration;
    [SerializeField]
    private float _zoomKeepDuration = 0.25f;
    public float zoomKeepDuration => _zoomKeepDuration;

    // cliff
    [Header("Cliff")]
    [SerializeField]
    private float _cliffStuckDelay = 1f;
    public float cliffStuckDelay => _cliffStuckDelay;

    // audio
    [Header("Audio")]
    [SerializeField]
    private float _fallAudioFadeInDuration = 0.5f;
    public float fallAudioFadeInDuration => _fallAudioFadeInDuration;
    [SerializeField]
    private float _fallAudioFadeOutDuration = 0.5f;
    public float fallAudioFadeOutDuration => _fallAudioFadeOutDuration;
    [SerializeField]
    private float _idleAudioFadeOutDuration = 0.5f;
    public float idleAudioFadeOutDuration => _idleAudioFadeOutDuration;
}
