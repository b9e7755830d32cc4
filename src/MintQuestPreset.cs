/*
 * Holds tunable values for a mint quest asset made from the asset menu: how long the indicator
 * takes to fill and to empty, plus the speed factor, target scale and threshold used when an item
 * is collected. Each value is exposed as a read-only property that returns the Inspector field
 * unchanged.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/MintQuestPreset", fileName = "MintQuestPreset")]
public class MintQuestPreset : ScriptableObject
{
    public float fillDuration => _fillDuration;
    public float emptyDuration => _emptyDuration;
    
    public float collectSpeedFactor => _collectSpeedFactor;
    public float collectThreshold => _collectThreshold;
    public Vector3 collectScale => _collectScale;
    
    [Header("Indicator")]
    [SerializeField] float _fillDuration = 1f;
    [SerializeField] float _emptyDuration = 1f;

    [Header("Collect")]
    [SerializeField, Tooltip ("Speed factor relative to current vehicle horizontal velocity")]
    float _collectSpeedFactor = 1.5f;
    [SerializeField] Vector3 _collectScale = new Vector3(.5f, .5f, 1f);
    [SerializeField] float _collectThreshold = .01f;
}
