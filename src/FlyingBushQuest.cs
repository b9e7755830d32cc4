/*
 * A flying bush obstacle whose body loops along a randomly picked pooled path above its spawn
 * point until it is cut. After the cut its sticks and balls vanish, a bird appears and the body
 * flies off to a preset point. OnInstantiate fetches the shared path pool and records each ball's
 * local position. OnSpawn raises the object, starts the path loop at a random waypoint and
 * randomizes ball offsets and hidden sticks. OnPush kills the tweens, restores the balls, sticks
 * and body, and returns the path. Perform calls Cut.
 */
using System.Linq;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using BitStrap;
using Quests.FlyingBushInternal;

public class FlyingBushQuest : BaseQuestObstacle
{
  [SerializeField] private SpriteRenderer[] _balls = new SpriteRenderer[0];
  [SerializeField] private SpriteRenderer[] _sticks = new SpriteRenderer[0];
  [SerializeField] private SpriteRenderer _bird = null;
  [SerializeField] private FlyingBushPreset _preset = null;

  [SerializeField] private Transform _body = null;
  [SerializeField] private ParticleSystem _splashParticles = null;
  [SerializeField] private FlyingBushChopTrigger _chopTrigger = null;

  [SerializeField] private RandomAudioClipPlayer _audio = null;

  private Transform[] _ballsTransforms;
  /// <summary>
  /// Indexed in parallel with _balls; RestoreBalls writes these back, undoing the offsets added by
  /// RandomizeBushBallPos.
  /// </summary>
  private Vector3[] _ballsSpawnPoses;

  private FlyingBushPathPool _pathPool;
  private Tween _pathTween;
  private Tween _awayTween;

  private GameObject _gameObj;

  private FlyingBushPath _path;

  public override QuestName questName => QuestName.RM_Sticks;

  private void CaptureBallsTransformsAndPoses()
  {
    int ballsCount = _balls.Length;
    _ballsTransforms = new Transform[ballsCount];
    _ballsSpawnPoses = new Vector3[ballsCount];

    for (int i = 0; i < ballsCount; i++)
    {
      Transform trans = _balls[i].transform;
      _ballsTransforms[i] = trans;
      _ballsSpawnPoses[i] = trans.localPosition;
    }
  }

  public override void OnInstantiate()
  {
    base.OnInstantiate();

    _gameObj = gameObject;

    InitPathsPool();

    CaptureBallsTransformsAndPoses();
  }

  public override void OnSpawn(Vector2 point)
  {
    base.OnSpawn(point);

    _gameObj.SetActive(true);

    _passTrigger.state = true;
    _chopTrigger.state = true;

    AdjustSpawnHeight();

    PathMove();

    RandomizeView();

    EnableBird(false);
  }

  public override void OnPush()
  {
    base.OnPush();

    EnableSticks(true);
    // Restoring matters because RandomizeBushBallPos adds offsets to the current position; without
    // it, offsets would pile up over reuses.
    RestoreBalls();

    KillTweens();

    ResetBodyPos();

    PushPath();

    _passTrigger.state = false;
    _chopTrigger.state = false;
    _gameObj.SetActive(false);
  }

  private void PushPath()
  {
    // _path stays null until the first PathMove, so a push before any spawn returns nothing.
    if (null != _path)
      _path.PushToPool();
  }

  private void RestoreBalls()
  {
    for (int i = 0; i < _balls.Length; i++)
    {
      _balls[i].enabled = true;
      _ballsTransforms[i].localPosition = _ballsSpawnPoses[i];
    }
  }

  private void AdjustSpawnHeight()
  {
    float y = _transform.position.y + _preset.height;
    _transform.ReplaceY(y);
  }

  private void PathMove()
  {
    _path = _pathPool.Pop();

    // Duration keeps speed constant across paths: a path distance of 12 at speed 3 gives a 4 s
    // loop.
    float duration = _path.distance / _preset.speed;

    // The path tween starts from the body's current position, so placing the body at the last
    // waypoint makes each repeat continue without a jump.
    _body.localPosition = _path.positions.Last();

    _pathTween = _body.DOLocalPath
      (
        _path.positions,
        duration,
        PathType.Linear,
        PathMode.Full3D,
        10
      )
      .SetEase(Ease.Linear)
      .SetLoops(-1);

    // Jumping to a random waypoint starts each instance at a different point of its loop.
    int index = _path.positions.RandomIndex();
    _pathTween.GotoWaypoint(index, true);
  }

  private void RandomizeView()
  {
    RandomizeBushBallPos();
    DisableRandomSticks();
  }

  private void DisableRandomSticks()
  {
    // The clamp keeps the count within the array: hideSticksCount 5 with 3 sticks hides all 3, and
    // a negative count hides none. Shuffling first makes the disabled first n a random subset.
    int toDisable = Mathf.Clamp(_preset.hideSticksCount, 0, _sticks.Length);
    _sticks.Shuffle();
    for (int i = 0; i < toDisable; i++)
      _sticks[i].enabled = false;
  }

  private void EnableSticks(bool isEnabled)
  {
    for (int i = 0; i < _sticks.Length; i++)
      _sticks[i].enabled = isEnabled;
  }

  private void EnableBird(bool isEnabled)
  {
    _bird.enabled = isEnabled;
  }

  private void DisableBalls()
  {
    for (int i = 0; i < _balls.Length; i++)
      _balls[i].enabled = false;
  }

  private void RandomizeBushBallPos()
  {
    for (int i = 0; i < _ballsTransforms.Length; i++)
    {
      // Each ball shifts by the preset offset or its negation. An offset of (0.1, 0.05, 0) moves a
      // ball by either +(0.1, 0.05) or -(0.1, 0.05).
      Vector3 offset = _preset.offset * RandomUtility.minusOneOrOne;
      _ballsTransforms[i].localPosition += offset;
    }
  }

  private void InitPathsPool()
  {
    // Path instances are created under this obstacle's parent transform.
    Transform parent = transform.parent;
    var prefabs = _preset.pathPrefabs;
    int size = _preset.pathPrefabs.Length;
    _pathPool = UnityAutoSingleton<FlyingBushPathPool, UnityAutoSingleton.MortalAspect>.I;
    _pathPool.Init(size, prefabs, parent);
  }

  [Button]
  public void Cut()
  {
    _chopTrigger.state = false;
    EnableBird(true);
    Splash();
    EnableSticks(false);
    DisableBalls();
    Away();

    _audio.Play();
  }

  private void Away()
  {
    // Stops the path loop so the away tween alone drives the body.
    _pathTween.KillSafe(false);

    Vector3 target = _preset.birdPoint;
    Vector3 toTarget = target - _body.localPosition;
    // LookRotation with Vector3.forward as forward and toTarget as up turns the body's local up
    // axis toward the target. Duration is distance over birdSpeed, so 6 units at speed 2 takes 3
    // s.
    Quaternion rotation = Quaternion.LookRotation(Vector3.forward, toTarget);

    float duration = toTarget.magnitude / _preset.birdSpeed;

    _body.localRotation = rotation;
    _awayTween = _body.DOLocalMove(target, duration, false)
      .SetEase(_preset.birdCurve)
      ;
  }

  private void KillTweens()
  {
    _pathTween.KillSafe(false);
    _awayTween.KillSafe(false);
  }

  private void ResetBodyPos()
  {
    _body.ResetLocal();
  }

  private void Splash()
  {
    _splashParticles.Play();
  }

  public override void Perform()
  {
    base.Perform();
    Cut();
  }

  public override void OnPassTrigger(ObstaclePassTriggerState state)
  {
    base.OnPassTrigger(state);

    // Disarming on exit means the pass trigger reports only once per spawn; OnSpawn re-arms it.
    if (ObstaclePassTriggerState.Exit == state)
      _passTrigger.state = false;
  }
}
