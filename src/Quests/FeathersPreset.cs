/*
 * Holds tuning values for a bird-based quest as an editable asset. Fixed settings are returned as
 * stored. Every property backed by a FloatRange calls that range's Random() on each read, so two
 * reads of the same property can give different values; a caller that needs one stable value
 * should read it once and keep it. The prefab and the swing phase are also picked anew on each
 * read.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests {
  [CreateAssetMenu(menuName = "ScriptableObjects/Race/Quest/Preset/FeathersPreset")]
  public class FeathersPreset : ScriptableObject {
    [SerializeField] Vector2 _offset = new Vector2(0f, 0.8f);
    [Header("Birds")]
    [SerializeField] FeathersInternal.Bird[] _birdPrefabs;
    [SerializeField] float _birdSpeedFactor = 0.7f;
    [SerializeField] float _birdSampleXOffset = 0.2f;
    [SerializeField] float _birdAngleSmooth = 0.5f;
    /// <summary>
    /// This one and the next are kept as two separate smoothing values, one named for the positive
    /// Y direction and one for the negative, so each can be tuned on its own.
    /// </summary>
    [SerializeField] float _birdPosYPosSmooth = 0.75f;
    [SerializeField] float _birdPosYNegSmooth = 0.25f;
    [SerializeField] FloatRange _birdNormalAnimationSpeedRange = new FloatRange(0.9f, 1.1f);
    [SerializeField] FloatRange _birdAfraidAnimationSpeedRange = new FloatRange(1.2f, 1.4f);
    [SerializeField] FloatRange _birdAfraidSpeedFactorRange = new FloatRange(1.2f, 1.6f);
    [SerializeField] FloatRange _birdAfraidClimbSpeedRange = new FloatRange(0.2f, 0.4f);
    [SerializeField] FloatRange _birdAfraidClimbDurationRange = new FloatRange(0.5f, 1.0f);
    [SerializeField] FloatRange _birdAfraidSpeedDurationRange = new FloatRange(0.5f, 1.0f);
    [SerializeField] float _birdClearDelay = 8f;
    [SerializeField] FloatRange _birdCawDelayRange = new FloatRange(0.5f, 4f);
    [SerializeField] Vector2 _birdSwingStartPhase = new Vector2(0.5f, 0.5f);
    [SerializeField] Vector2 _birdSwingRandomPhase = new Vector2(0.1f, 0.1f);
    [SerializeField] Vector2 _birdSwingRadii = new Vector2(0.005f, 0.01f);
    [SerializeField] Vector2 _birdSwingFreqs = new Vector2(0.47f, 0.63f);

    public Vector2 offset => _offset;
    public FeathersInternal.Bird[] birdPrefabs => _birdPrefabs;
    /// <summary>
    /// Returns null for an empty array instead of calling Random() on it, so callers must handle a
    /// missing prefab when none are assigned.
    /// </summary>
    public FeathersInternal.Bird birdPrefab =>
      (_birdPrefabs.Length > 0) ? _birdPrefabs.Random() : null;
    public float birdSpeedFactor => _birdSpeedFactor;
    public float birdSampleXOffset => _birdSampleXOffset;
    public float birdAngleSmooth => _birdAngleSmooth;
    public float birdPosYPosSmooth => _birdPosYPosSmooth;
    public float birdPosYNegSmooth => _birdPosYNegSmooth;
    /// <summary>
    /// This and the range-backed properties below draw a new value on every access, so caching the
    /// result is the only way to reuse the same draw.
    /// </summary>
    public float birdNormalAnimationSpeed => _birdNormalAnimationSpeedRange.Random();
    public float birdAfraidAnimationSpeed => _birdAfraidAnimationSpeedRange.Random();
    public float birdAfraidSpeedFactor => _birdAfraidSpeedFactorRange.Random();
    public float birdAfraidClimbSpeed => _birdAfraidClimbSpeedRange.Random();
    public float birdAfraidClimbDuration => _birdAfraidClimbDurationRange.Random();
    public float birdAfraidSpeedDuration => _birdAfraidSpeedDurationRange.Random();
    public float birdClearDelay => _birdClearDelay;
    public float birdCawDelay => _birdCawDelayRange.Random();
    public Vector2 birdSwingStartPhase => _birdSwingStartPhase;
    /// <summary>
    /// Draws each axis on its own, uniformly between zero and the configured maximum for that axis;
    /// with the default (0.1, 0.1) a read might give (0.03, 0.08).
    /// </summary>
    public Vector2 birdSwingRandomPhase {
      get {
        float x = UnityEngine.Random.Range(0f, _birdSwingRandomPhase.x);
        float y = UnityEngine.Random.Range(0f, _birdSwingRandomPhase.y);
        return new Vector2(x, y);
      }
    }
    public Vector2 birdSwingRadii => _birdSwingRadii;
    public Vector2 birdSwingFreqs => _birdSwingFreqs;
  }
}
