/*
 * Stores firefly settings for a young-tree quest as one serializable struct. CopySerialized copies
 * the serialized struct into a public runtime field that other code reads. The count and prefab
 * are returned as stored, while speed, angle and radius are drawn again on every read.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/YoungTreePreset")]
  public class YoungTreePreset : BasePreset {
    [SerializeField] Fireflies _fireflies = Fireflies.kDefault;

    [NonSerialized] public Fireflies fireflies;

    /// <summary>
    /// Copies the whole struct in one assignment and always returns true.
    /// </summary>
    protected override bool CopySerialized() {
      fireflies = _fireflies;

      return true;
    }

    [Serializable]
    public struct Fireflies {
      /// <summary>
      /// Leaves _prefab unset, so each asset must assign a firefly prefab.
      /// </summary>
      public static readonly Fireflies kDefault = new Fireflies() {
        _count        = 20,
        _speedRange   = new FloatRange(0.10f,  0.15f),
        _angleRange   = new FloatRange(90.0f, 270f),
        _radiusRange  = new FloatRange(0.20f,  0.25f),
      };

      [SerializeField] YoungTreeFirefly _prefab;
      [SerializeField] int _count;
      [SerializeField] FloatRange _speedRange;
      [SerializeField] FloatRange _angleRange;
      [SerializeField] FloatRange _radiusRange;

      public YoungTreeFirefly prefab => _prefab;
      public int count => _count;
      /// <summary>
      /// Each read is a new draw, so two fireflies given values one after the other get separate
      /// speeds, angles and radii.
      /// </summary>
      public float speed => _speedRange.Random();
      public float angle => _angleRange.Random();
      public float radius => _radiusRange.Random();
    }
  }
}
