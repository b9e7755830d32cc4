/*
 * Settings for a mushroom juice quest asset. Count percent, sprite, spawn height and explode delay
 * are new random picks on each property read, while collect speed factor, threshold and scale
 * return the stored values unchanged.
 */
using UnityEngine;
using DALRITRO.Utilities;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Quest/Preset/MushroomJuicePreset", fileName = "MushroomJuicePreset")]
public class MushroomJuiceQuestPreset : ScriptableObject
{
    public float mushroomsCountPercent => _mushroomsCountPercentRange.Random();
    /// <summary>
    /// Picks from _mushroomSprites on each read, so two reads may return different sprites.
    /// </summary>
    public Sprite mushroomSprite => _mushroomSprites.Random();
    public float spawnHeight => _spawnHeightRange.Random();

    public float collectSpeedFactor => _collectSpeedFactor;
    public float collectThreshold => _collectThreshold;
    public Vector3 collectScale => _collectScale;
    
    public float explodeDelay => _explodeDelayRange.Random();
    
    [SerializeField] Sprite[] _mushroomSprites;
    [Header("Stone")]
    [SerializeField] [MinMaxRange(1F, 1.2F)] FloatRange _spawnHeightRange = new FloatRange(1f, 1.2f);

    [Header ("Mushrooms")]
    [SerializeField] [MinMaxRange (0F, 1F)] FloatRange _mushroomsCountPercentRange = new FloatRange (0f, 1f);

    [Header("Collect")]
    [SerializeField, Tooltip ("Speed factor relative to current vehicle horizontal velocity")]
    float _collectSpeedFactor = 1.5f;
    [SerializeField] Vector3 _collectScale = new Vector3(.5f, .5f, 1f);
    [SerializeField] float _collectThreshold = .01f;
    
    /// <summary>
    /// Has no initializer, so until it is set in the Inspector the range holds the struct's default
    /// value.
    /// </summary>
    [SerializeField, MinMaxRange(0F, 1f)] FloatRange _explodeDelayRange;
}
