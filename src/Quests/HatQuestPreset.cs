/*
 * Stores hat-quest movement, follow and timing settings. CopySerialized overrides the BasePreset
 * version to copy each private serialized field into a matching public runtime field, and runtime
 * code reads those public fields. The copies are NonSerialized, so changing them at runtime does
 * not change the asset. The delay range is copied as a range, not as a sampled value, so the code
 * that uses it does its own sampling.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/HatQuestPreset")]
  public class HatQuestPreset : BasePreset {
    /// <summary>
    /// Public, so Unity serializes it directly and it is read without going through the copy step
    /// below.
    /// </summary>
    public bool isDebugCapture = true;

    [Header("Movement")]
    [SerializeField] FloatRange _pathsDelayRange = new FloatRange(1f, 2f);
    [SerializeField] float _pathSpeed = 1f;
    [SerializeField] float _minHeight = 0.25f;
    [SerializeField] float _rotationSpeed = 0.25f;
    [SerializeField] float _posYPosSmooth = 0.05f;
    [SerializeField] float _posYNegSmooth = 0.25f;
    [SerializeField] float _sampleXOffset = 1.0f;

    // Following
    [Header("Following")]
    [SerializeField] Vector3 _followOffset = new Vector3(0f, 0.5f, 0f);
    [SerializeField] float _followApproachDuration = 0.5f;
    [SerializeField] float _followPinnedDuration = 2f;

    // Other
    [Header("Other")]
    [SerializeField] float _windyRestartDelay = 2f;
    /// <summary>
    /// Used with the next field as a pair of counts; both are copied unchanged by CopySerialized.
    /// </summary>
    [SerializeField] int _unreachablePathsInRaw = 3;
    [SerializeField] int _reachablePathsInRaw = 1;

    /// <summary>
    /// Each runtime field here mirrors the serialized field with the same name and an underscore
    /// prefix. It is set only by CopySerialized.
    /// </summary>
    [NonSerialized] public FloatRange pathsDelayRange;
    [NonSerialized] public float pathSpeed;
    [NonSerialized] public float minHeight;
    [NonSerialized] public float rotationSpeed;
    [NonSerialized] public float posYPosSmooth;
    [NonSerialized] public float posYNegSmooth;
    [NonSerialized] public float sampleXOffset;
    [NonSerialized] public Vector3 followOffset;
    [NonSerialized] public float followApproachDuration;
    [NonSerialized] public float followPinnedDuration;
    [NonSerialized] public float windyRestartDelay;
    [NonSerialized] public int unreachablePathsInRaw;
    [NonSerialized] public int reachablePathsInRaw;

    /// <summary>
    /// Copies every mirrored field in one pass. A new serialized setting needs both a public field
    /// and a line here, or its runtime copy keeps its default value. The method always returns
    /// true.
    /// </summary>
    protected override bool CopySerialized() {
      pathsDelayRange = _pathsDelayRange;
      pathSpeed = _pathSpeed;
      minHeight = _minHeight;
      rotationSpeed = _rotationSpeed;
      posYPosSmooth = _posYPosSmooth;
      posYNegSmooth = _posYNegSmooth;
      sampleXOffset = _sampleXOffset;
      followOffset = _followOffset;
      followApproachDuration = _followApproachDuration;
      followPinnedDuration = _followPinnedDuration;
      windyRestartDelay = _windyRestartDelay;
      unreachablePathsInRaw = _unreachablePathsInRaw;
      reachablePathsInRaw = _reachablePathsInRaw;

      return true;
    }
  }
}
