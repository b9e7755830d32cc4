/*
 * Stores a random tilt range for gangway piles together with the prefab list and the pool size
 * they feed.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/GangwayPilePreset",
    fileName = "GangwayPilePreset")]
public class GangwayPilePreset : ScriptableObject
{
    [SerializeField]
    private FloatRange _angle = new FloatRange(0, 0);
    [SerializeField]
    private GangwayPile[] _prefabs;
    [SerializeField]
    private int _poolSize = 20;

    public float angle => _angle.Random();
    
    public Quaternion rotation => Quaternion.Euler(0, 0, _angle.Random());

    public int poolSize => _poolSize;

    /// <summary>
    /// Returns the serialized array itself, so changes a caller makes to it affect this asset.
    /// </summary>
    public GangwayPile[] prefabs => _prefabs;
}
