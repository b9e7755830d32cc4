/*
 * Builds random stone face parts: a tilt, a chance that the head is empty, and one sprite pool per
 * feature. Each feature sprite is drawn on its own, so nothing ties eyes, nose and lips together.
 * Each read of any property draws again.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/FrontStoneHeadPreset",
    fileName = "FrontStoneHeadPreset")]
public class FrontStoneHeadPreset : ScriptableObject
{
    [SerializeField]
    private FloatRange _angleRange = new FloatRange(0, 0);
    /// <summary>
    /// Chance that isEmpty returns true.
    /// </summary>
    [SerializeField]
    [Range(0, 1)]
    private float _emptyProbability = 0.5f;
    [SerializeField]
    private Sprite[] _eyeBrowsSprites = new Sprite[0];
    [SerializeField]
    private Sprite[] _eyesSprites = new Sprite[0];
    [SerializeField]
    private Sprite[] _earsSprites = new Sprite[0];
    [SerializeField]
    private Sprite[] _noseSprites = new Sprite[0];
    [SerializeField]
    private Sprite[] _lipsSprites = new Sprite[0];
    [SerializeField]
    private Sprite[] _headSprites = new Sprite[0];

    public float angle => _angleRange.Random();

    /// <summary>
    /// Draws its own angle, separate from the angle property.
    /// </summary>
    public Quaternion rotation => Quaternion.Euler(0, 0, _angleRange.Random());

    public bool isEmpty => _emptyProbability.GetLucky();
    
    /// <summary>
    /// Each sprite getter returns null for an empty pool, so callers must check for null before
    /// assigning the result.
    /// </summary>
    public Sprite headSprite => _headSprites.Length == 0 ? null : _headSprites.Random();

    public Sprite eyeBrowsSprite => _eyeBrowsSprites.Length == 0 ? null : _eyeBrowsSprites.Random();

    public Sprite eyesSprite => _eyesSprites.Length == 0 ? null : _eyesSprites.Random();

    public Sprite earsSprite => _earsSprites.Length == 0 ? null : _earsSprites.Random();

    public Sprite noseSprite => _noseSprites.Length == 0 ? null : _noseSprites.Random();

    public Sprite lipsSprite => _lipsSprites.Length == 0 ? null : _lipsSprites.Random();
}
