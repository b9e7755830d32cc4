/*
 * Holds volcano spawn settings: pool size, prefabs, how many to place, and the spacing between
 * them. Count and offset are drawn again on every read, so each placement can differ.
 */
using System;
using UnityEngine;
using SC.Math;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/VolcanoesPreset")]
  public class VolcanoesPreset : ScriptableObject {
    [SerializeField] int _poolSize = 20;
    [SerializeField] IntRange _countRange = new IntRange(5, 8);
    [SerializeField] FloatRange _heightRange = new FloatRange(-0.25f, 0f);
    [SerializeField] FloatRange _gapRange = new FloatRange(0.50f, 0.70f);
    [SerializeField] FloatRange _overlapFactorRange = new FloatRange(0.50f, 1.00f);
    [SerializeField] int _volcanoEjectionOffset = 3;
    [SerializeField] VolcanoesInternal.Volcano[] _prefabs;
    /// <summary>
    /// No initializer, so it is zero unless set in the inspector.
    /// </summary>
    [SerializeField] float _vehicleOffset;

    public VolcanoesInternal.Volcano[] prefabs => _prefabs;
    public int poolSize => _poolSize;
    public int count => _countRange.Random(true);
    /// <summary>
    /// The upper end of the count range, which callers can use to size storage for the largest
    /// possible draw.
    /// </summary>
    public int maxCount => _countRange.max;
    /// <summary>
    /// Draws a height and a gap, then scales the gap by a factor that MathExt.Lerp computes from
    /// that same height and the two ranges. This ties the horizontal step to the vertical one.
    /// </summary>
    public Vector2 offset {
      get {
        float height = _heightRange.Random();
        float horizLength = _gapRange.Random();
        float overlapFactor = MathExt.Lerp(height, _heightRange, _overlapFactorRange);
        return new Vector2(horizLength * overlapFactor, height);
      }
    }
    public float vehicleOffset => _vehicleOffset;
    public int volcanoEjectionOffset => _volcanoEjectionOffset;
  }
}
