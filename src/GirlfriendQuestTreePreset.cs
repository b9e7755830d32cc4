/*
 * Tuning asset for GirlfriendQuestTree. Most getters draw a fresh random value on every read, so a
 * caller that needs a consistent value must read it once and keep it.
 */
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Race/Environment/Presets/GirlfriendQuestTreePreset", fileName = "GirlfriendQuestTreePreset")]
public class GirlfriendQuestTreePreset : ScriptableObject
{
  [SerializeField] private float _maxCameraDeadZone = 0.5f;
  [SerializeField] private float _parallaxCompensationFactor = 1.0f;

  [SerializeField] private float _trunkWidthStep = 0.01f;
  [SerializeField] private FloatRange _trunkWidth = new FloatRange(0.04f, 0.16f);
  [SerializeField] private FloatRange _trunkAngle = new FloatRange(0.0f, 0.0f);
  [SerializeField] private FloatRange _branchLengthFactor = new FloatRange(1.0f, 1.0f);
  [SerializeField] private FloatRange _branchPositionFactor = new FloatRange(0.24f, 0.4f);
  [SerializeField, NormalizedRange] private float _branchProbability = 0.64f;

  [SerializeField] private Sprite[] _leftBranchSprites = new Sprite[0];
  [SerializeField] private Sprite[] _rightBranchSprites = new Sprite[0];

  public float maxCameraDeadZone => _maxCameraDeadZone;
  public float parallaxCompensationFactor => _parallaxCompensationFactor;
  /// <summary>
  /// The width is rounded to the nearest step: a draw of 0.0637 divided by 0.01 gives 6.37, which
  /// rounds to 6 and yields 0.06.
  /// </summary>
  public float trunkWidth => Mathf.Round(_trunkWidth.Random() / _trunkWidthStep) * _trunkWidthStep;
  public float trunkAngle => _trunkAngle.Random();
  /// <summary>
  /// Draws its own angle, independent of any value returned by trunkAngle.
  /// </summary>
  public Quaternion trunkRotation => Quaternion.Euler(0.0f, 0.0f, _trunkAngle.Random());
  public float branchLengthFactor => _branchLengthFactor.Random();
  public float branchPositionFactor => _branchPositionFactor.Random();
  public float branchProbability => _branchProbability;

  /// <summary>
  /// An empty sprite array yields null instead of a sprite.
  /// </summary>
  public Sprite leftBranchSprite => _leftBranchSprites.Length > 0 ? _leftBranchSprites.Random() : null;
  public Sprite rightBranchSprite => _rightBranchSprites.Length > 0 ? _rightBranchSprites.Random() : null;
}
