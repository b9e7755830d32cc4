/*
 * Inspector settings for one cloud layer: pool size, cloud count, and ranges for depth, height and
 * speed.
 */
using System;
using UnityEngine;

namespace Weather.CloudyInternal {
[CreateAssetMenu(menuName = "ScriptableObjects/Weather/CloudLayerPreset")]
public class CloudLayerPreset : ScriptableObject {
  [SerializeField]
  private int _poolSize;

  [SerializeField]
  private int _cloudCount;

  [SerializeField]
  private FloatRange _zRange = new FloatRange(0, 1);

  [SerializeField]
  private FloatRange _heightRange = new FloatRange(0, 0);

  [SerializeField]
  private FloatRange _speedRange = new FloatRange(0, 0);

  public int poolSize => _poolSize;
  public int cloudCount => _cloudCount;
  /// <summary>
  /// zPos and speed draw a new random value from their range on each read, so each spawned cloud
  /// gets its own values.
  /// </summary>
  public float zPos => _zRange.Random();
  public float speed => _speedRange.Random();

  public FloatRange heightRange => _heightRange;
  public FloatRange speedRange => _speedRange;
}
}
