/*
 * A pooled environment tree that takes a random rotation and a stepped trunk width from its preset
 * on every spawn. It shows a left and a right branch independently, each with the preset
 * probability. OnInstantiate caches the branch transforms and the trunk's world-scaled sprite
 * height, and pop and push activate and deactivate the object. The camera dead zone and parallax
 * compensation come from the preset.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class GirlfriendQuestTree : EnvironmentItem
{
  [SerializeField] private SpriteRenderer _trunk = null;
  [SerializeField] private SpriteRenderer _leftBranch = null;
  [SerializeField] private SpriteRenderer _rightBranch = null;

  [SerializeField] private GirlfriendQuestTreePreset _preset = null;

  private Transform _leftBranchTransform;
  private Transform _rightBranchTransform;

  private float _trunkHeight;

  public override float cameraDeadZone => _preset.maxCameraDeadZone;
  public override float parallaxCompensationFactor => _preset.parallaxCompensationFactor;

  public override void OnInstantiate()
  {
    base.OnInstantiate();

    _leftBranchTransform = _leftBranch.transform;
    _rightBranchTransform = _rightBranch.transform;

    // Height is sprite height times world Y scale at instantiate time, so a sprite 4 high at scale
    // 0.5 gives 2; later scale changes are not picked up.
    _trunkHeight = _trunk.sprite.SpriteHeight() * _trunk.transform.lossyScale.y;
  }

  public override void OnPush()
  {
    base.OnPush();

    gameObject.SetActive(false);
  }

  public override void OnPop()
  {
    base.OnPop();

    gameObject.SetActive(true);
  }

  public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator)
  {
    base.OnSpawn(point, pathGenerator);

    Randomize();
  }

  private void Randomize()
  {
    _transform.localRotation = _preset.trunkRotation;

    // Read once and reused, because each preset read returns a new random value; both branch caps
    // scale with this same width.
    float width = _preset.trunkWidth;
    float halfWidth = width * 0.5f;

    _trunk.SetWidth(width);

    // Each side rolls separately, so a tree can have no branch, one branch or both.
    bool isLeftBranch = RandomUtility.GetLucky(_preset.branchProbability);
    _leftBranch.enabled = isLeftBranch;
    if (isLeftBranch)
    {
      Sprite bSprite = _preset.leftBranchSprite;
      Vector2 size = bSprite.SpriteSize();

      // The branch sits at the trunk's edge at a random fraction of its height: trunk height 2
      // with factor 0.3 gives y 0.6. Its width is capped, so a sprite 0.5 wide on a trunk 0.1 wide
      // with factor 1 is cut to 0.1.
      float maxBranchWidth = _preset.branchLengthFactor * width;
      float height = _trunkHeight * _preset.branchPositionFactor;
      Vector3 pos = new Vector3(-halfWidth, height);

      size.x = Mathf.Min(size.x, maxBranchWidth);
      _leftBranch.size = size;
      _leftBranch.sprite = bSprite;
      _leftBranchTransform.localPosition = pos;
    }

    bool isRightBranch = RandomUtility.GetLucky(_preset.branchProbability);
    _rightBranch.enabled = isRightBranch;
    if (isRightBranch)
    {
      Sprite bSprite = _preset.rightBranchSprite;
      Vector2 size = bSprite.SpriteSize();

      float maxBranchWidth = _preset.branchLengthFactor * width;
      float height = _trunkHeight * _preset.branchPositionFactor;
      Vector3 pos = new Vector3(halfWidth, height);

      size.x = Mathf.Min(size.x, maxBranchWidth);
      _rightBranch.size = size;
      _rightBranch.sprite = bSprite;
      _rightBranchTransform.localPosition = pos;
    }
  }
}
