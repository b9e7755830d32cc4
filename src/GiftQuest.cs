/*
 * A gift tree obstacle. On each pop it shows one branch, chosen at random, and a bucket attaching
 * to that branch marks success and performs the quest. While spawned, a coroutine tracks whether
 * the visibility point has reached the camera's right anchor. Using the Gift modificator while the
 * point is visible counts as an attempt, and an attempt that ends in an ignored pass becomes a
 * failure. The modificator subscription lasts from OnPop to OnPush.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

public class GiftQuest : BaseQuestObstacle
{
  public override QuestName questName => QuestName.SW_Gifts;

  [SerializeField] private SpriteRenderer _trunk = null;

  [SerializeField] private GiftQuestPreset _preset = null;

  [SerializeField] private GiftQuestBranch _leftBranch = null;
  [SerializeField] private GiftQuestBranch _rightBranch = null;

  [SerializeField] private Transform _visibilityPoint;

  private WunderCamera _camera;

  private Coroutine _attemptCoroutine;

  private bool _isAttempted;
  private bool _isVisible;

  public override void OnInstantiate()
  {
    base.OnInstantiate();

    _leftBranch.Init(_preset, OnBucketThrowSuccess);
    _rightBranch.Init(_preset, OnBucketThrowSuccess);

    CaptureCamera();
  }

  public override void OnPop()
  {
    base.OnPop();

    RandomizeTree();

    Subscribe();
  }

  public override void OnPush()
  {
    base.OnPush();

    Unsubscribe();

    _leftBranch.Disable();
    _rightBranch.Disable();

    _isAttempted = false;
    _isVisible = false;

    this.StopCoroutineSafe(ref _attemptCoroutine);
  }

  public override void OnSpawn(Vector2 point)
  {
    base.OnSpawn(point);

    _attemptCoroutine = StartCoroutine(CheckAttempt());
  }

  private void Subscribe()
  {
    BaseModificator.onAnyUse += OnAnyUse;
  }

  private void Unsubscribe()
  {
    BaseModificator.onAnyUse -= OnAnyUse;
  }

  private void CaptureCamera()
  {
    _camera = UnitySemiSingleton<BaseRaceManager>.I.camera;
  }

  private void OnAnyUse(ModificatorName mod)
  {
    if (ModificatorName.Gift != mod)
      return;

    // Sticky OR: once a use while visible sets this flag, later uses while not visible cannot
    // clear it.
    _isAttempted |= _isVisible;
  }

  private IEnumerator CheckAttempt()
  {
    var anchors = _camera.anchors;
    while (!_isAttempted)
    {
      var visiblePoint = _visibilityPoint.position.x;
      var rightPoint = anchors[WunderCamera.Anchor.Right].x;
      // The point counts as visible once its x is at or left of the camera's right anchor: x 10.2
      // against an anchor at 10.5 is visible.
      _isVisible = visiblePoint <= rightPoint;

      yield return null;
    }
  }

  private void RandomizeTree()
  {
    bool isLeft = RandomUtility.trueOrFalse;
    var branch = isLeft ? _leftBranch : _rightBranch;
    branch.Enable(isLeft);

    _trunk.enabled = true;
  }

  public override void OnPassTrigger(ObstaclePassTriggerState state)
  {
    // This is set before base.OnPassTrigger runs. Only an Ignored state is turned into Failure, so
    // a Success set by a bucket is left alone.
    bool ignored = QuestObstaclePassState.Ignored == _passState;
    if (ignored && _isAttempted)
      _passState = QuestObstaclePassState.Failure;

    base.OnPassTrigger(state);

    // Visibility tracking stops once the obstacle has been passed.
    this.StopCoroutineSafe(ref _attemptCoroutine);
  }

  private void OnBucketThrowSuccess()
  {
    _passState = QuestObstaclePassState.Success;
    Perform();
  }
}
