/*
 * Asset of tuning values for oasis decorations, split into bushes and trees; OasisProxy reads it
 * when it sizes its pools and lays out each oasis. Several getters call Random on a range each
 * time they are read, so two reads can differ. Callers that need one stable value per oasis must
 * read it once and keep the result.
 */
using System;
using UnityEngine;

namespace Race.Environment {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Decorations/Presets/OasisPreset", fileName = "OasisPreset")]
  public class OasisPreset : ScriptableObject, ISerializationCallbackReceiver {
    #region Fields
    [Header("Bushes")]
    [SerializeField] private OasisBush _bushPrefab = null;
    /// <summary>
    /// The max feeds the bush pool size in OasisProxy, so raising it also raises how many bushes
    /// are created up front.
    /// </summary>
    [SerializeField] private IntRange _bushCountRange = new IntRange(12, 20);
    [SerializeField] private FloatRange _bushOverlapRange = new FloatRange(0.1f, 0.2f);
    [SerializeField] private FloatRange _bushHeightRange = new FloatRange(0.05f, 0.15f);
    [SerializeField] private float _bushEmptyGap = 0.05f;
    /// <summary>
    /// Multiplies the bush count once the rain quest is completed; 2.0 doubles every oasis.
    /// </summary>
    [SerializeField] private float _bushCountQuestFactor = 2.0f;

    [Header("Trees")]
    [SerializeField] private OasisTree[] _treePrefabs = null;
    /// <summary>
    /// Bush count is divided by this factor to get the tree count, so larger values mean fewer
    /// trees.
    /// </summary>
    [SerializeField] private IntRange _treeFactorRange = new IntRange(8, 16);
    /// <summary>
    /// Fraction of the even spacing between trees by which each tree may be moved; 0.25 with a
    /// spacing of 8 allows up to two bushes either way.
    /// </summary>
    [SerializeField] private float _treeFactorSpread = 0.25f;
    [SerializeField] private int _treeMinCount = 1;
    [SerializeField] private float _treeCountQuestFactor = 2.0f;
    #endregion
    
    #region Properties
    // Bushes
    public OasisBush bushPrefab { get { return _bushPrefab; } }

    public int bushCount { get { return _bushCountRange.Random(true); } }
    public IntRange bushCountRange { get { return _bushCountRange; } }
    
    /// <summary>
    /// Returns one minus the drawn overlap, so the default range gives a step multiplier between
    /// 0.8 and 0.9 of a bush's offset.
    /// </summary>
    public float bushOverlap { get { return 1.0f - _bushOverlapRange.Random(); } }
    
    public float bushHeight { get { return _bushHeightRange.Random(); } }
    
    public float bushEmptyGap { get { return _bushEmptyGap; } }

    public float bushCountQuestFactor { get { return _bushCountQuestFactor; } }

    // Trees
    public OasisTree[] treePrefabs { get { return _treePrefabs; } }

    public int treeFactor { get { return _treeFactorRange.Random(true); } }
    public IntRange treeFactorRange { get { return _treeFactorRange; } }
    
    public float treeFactorSpread { get { return _treeFactorSpread; } }

    public int treeMinCount { get { return _treeMinCount; } }

    public float treeCountQuestFactor { get { return _treeCountQuestFactor; } }
    #endregion

    #region ISerializationCallbackReceiver implementation
    public void OnAfterDeserialize() {
      // The min is raised to at least 1 because OasisProxy divides by this range's min when it
      // sizes the tree pool.
      _treeFactorRange.min = Mathf.Max(1, _treeFactorRange.min);
      _treeFactorRange.max = _treeFactorRange.max;
    }

    public void OnBeforeSerialize() {
    }
    #endregion
  }
}
