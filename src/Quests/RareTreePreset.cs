/*
 * Sets up a rare-tree quest: a visibility window measured in viewport units, plus two nested
 * serializable groups of settings, one for branches and one for termites. Each group has a static
 * kDefault whose values become the initial inspector values of a new asset. The branch and termite
 * properties backed by ranges draw a new value on every read, while counts, probabilities and
 * distances are returned as stored.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/RareTreePreset")]
  public class RareTreePreset : ScriptableObject {
    [SerializeField]
    [Tooltip("Relative to viewport [0.0; 1.0]")]
    [MinMaxRange(-1f, 2f)]
    FloatRange _visibilityRange = new FloatRange(-0.025f, 1.025f);
    /// <summary>
    /// Starts from the static defaults; edits in the inspector then replace these values per asset.
    /// </summary>
    [SerializeField] Tree _tree = Tree.kDefault;
    [SerializeField] Termites _termites = Termites.kDefault;

    public FloatRange visibilityRange => _visibilityRange;
    public Tree tree => _tree;
    public Termites termites => _termites;

    [Serializable]
    public struct Tree {
      /// <summary>
      /// Sets the private fields through an object initializer, which the struct allows because it
      /// sits inside the type. This is what lets a static default fill in serialized fields that
      /// have no setters.
      /// </summary>
      public static readonly Tree kDefault = new Tree() {
        _branchXSize = new FloatRange(0.20f, 0.32f),
        _branchYPosition = new FloatRange(0.50f, 1.00f),
        _branchProbability = 0.64f
      };

      [SerializeField] FloatRange _branchXSize;
      [SerializeField] FloatRange _branchYPosition;
      /// <summary>
      /// A plain stored value, unlike the two range-backed branch settings above.
      /// </summary>
      [SerializeField] float _branchProbability;

      /// <summary>
      /// Each read draws again, so the size and position of one branch come from separate draws.
      /// </summary>
      public float branchXSize => _branchXSize.Random();
      public float branchYPosition => _branchYPosition.Random();
      public float branchProbability => _branchProbability;
    }

    [Serializable]
    public struct Termites {
      /// <summary>
      /// Leaves _prefab at its default, so every asset must assign a termite prefab in the
      /// inspector.
      /// </summary>
      public static readonly Termites kDefault = new Termites() {
        _count         = 20,
        _speed         = new FloatRange(0.10f, 0.15f),
        _period        = new FloatRange(0.50f, 1.50f),
        _amplitude     = new FloatRange(0.04f, 0.08f),
        _fallAcceleration = 1.00f,
        _fallSpeed     = new FloatRange(1.25f, 1.50f),
        _fallDistance  = 5.00f,
        _fallRotation  = new FloatRange(12f, 20f)
      };

      [SerializeField] RareTreeTermite _prefab;
      [SerializeField] int _count;
      [SerializeField] FloatRange _speed;
      [SerializeField] FloatRange _period;
      [SerializeField] FloatRange _amplitude;
      [SerializeField] float _fallAcceleration;
      [SerializeField] FloatRange _fallSpeed;
      [SerializeField] float _fallDistance;
      [SerializeField] FloatRange _fallRotation;

      public RareTreeTermite prefab => _prefab;
      /// <summary>
      /// A fixed count; with the defaults, 20 termites.
      /// </summary>
      public int count => _count;
      /// <summary>
      /// Speed, period, amplitude, fall speed and fall rotation are each drawn per read, so each
      /// termite can get its own values when they are read one termite at a time.
      /// </summary>
      public float speed => _speed.Random();
      public float period => _period.Random();
      public float amplitude => _amplitude.Random();
      public float fallAcceleration => _fallAcceleration;
      public float fallSpeed => _fallSpeed.Random();
      public float fallDistance => _fallDistance;
      public float fallRotation => _fallRotation.Random();
    }
  }
}
