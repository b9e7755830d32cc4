/*
 * Holds the prefab lists and pool sizes that flower-pool code reads when it builds its pools for
 * flowers and for clusters.
 */
using UnityEngine;

namespace Quests {
  [CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Quest/Preset/FlowersPreset")]
  public class FlowersPreset : ScriptableObject {
    [SerializeField]
    [Tooltip("Per flower/color")]
    int _flowerPoolSize = 2;
    [SerializeField]
    FlowersInternal.Flower[] _flowerPrefabs;
    /// <summary>
    /// A single count for clusters, unlike the per-prefab note on the flower pool size above.
    /// </summary>
    [SerializeField]
    int _clusterPoolSize = 4;
    [SerializeField]
    FlowersInternal.FlowersCluster[] _clusterPrefabs;

    public int flowerPoolSize => _flowerPoolSize;
    public FlowersInternal.Flower[] flowerPrefabs => _flowerPrefabs;
    public int clusterPoolSize => _clusterPoolSize;
    public FlowersInternal.FlowersCluster[] clusterPrefabs => _clusterPrefabs;
  }
}
