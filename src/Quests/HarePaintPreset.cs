/*
 * Holds tuning for a hare-painting quest. The speed settings and the two colors are returned as
 * stored. The escape delay is drawn from its range on every read.
 */
using System;
using UnityEngine;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/HarePaintPreset")]
  public class HarePaintPreset : ScriptableObject {
    [SerializeField] float _speedFactor = 0.85f;
    [SerializeField] float _screenEdgeOffset = 0.25f;
    [SerializeField] FloatRange _escapeDelayRange = new FloatRange(2f, 3f);
    [SerializeField] Color _defaultColor = Color.white;
    /// <summary>
    /// A Color32 converts implicitly to Color, so the byte values become a 0 to 1 color when the
    /// asset is created.
    /// </summary>
    [SerializeField] Color _paintedColor = new Color32(0x2f, 0x30, 0x31, 0xff);

    public float speedFactor => _speedFactor;
    public float screenEdgeOffset => _screenEdgeOffset;
    /// <summary>
    /// Each access returns a new draw between 2 and 3 by default, so read it once per escape.
    /// </summary>
    public float escapeDelay => _escapeDelayRange.Random();
    public Color defaultColor => _defaultColor;
    public Color paintedColor => _paintedColor;
  }
}
