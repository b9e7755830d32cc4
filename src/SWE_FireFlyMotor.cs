/*
 * A Navigator subclass that keeps the base wandering until a scene move is requested.
 * MoveToScenePoint only stores the targets and sets a flag. The actual flight starts from
 * OnMoveComplete when the current base move ends. That flight runs as a sequence, first to the jar
 * exit and then to the scene point, and finally notifies the owning firefly.
 */
using DG.Tweening;
using UnityEngine;

public class SWE_FireFlyMotor : Navigator
{
//  FIELDS

  [SerializeField] private SWE_FireFly _fireFly;

  private Vector2 _scenePos;
  private Vector2 _exitPos;
  private Tween _moveToScenePointTween;
  private bool _moveToScenePoint;

//  PUBLIC METHODS

  public void MoveToScenePoint(float speed, Vector2 exitPos, Vector2 scenePos)
  {
    _moveToScenePoint = true;
    _exitPos = exitPos;
    _scenePos = scenePos;
    _moveSpeed = speed;
  }

  private void MoveThroughJarExit()
  {
    // Durations come from distance divided by speed. At speed 1, an exit 2 units away takes 2 s
    // and a scene point 4 units beyond it takes 4 s.
    float moveToExitTime = Vector2.Distance(_transform.position, _exitPos) / _moveSpeed;
    float moveToScenePosTime = Vector2.Distance(_exitPos, _scenePos) / _moveSpeed;

    Tween moveToExit = _transform.DOMove(_exitPos, moveToExitTime)
      .SetEase(Ease.InCubic);

    Tween moveToScenePoint = _transform.DOMove(_scenePos, moveToScenePosTime);

    Sequence moveSequence = DOTween.Sequence();
    // The two tweens are appended, so the scene leg starts only after the exit leg ends.
    // Completion is reported once, at the end of the whole sequence.
    moveSequence.Append(moveToExit)
      .Append(moveToScenePoint)
      .OnComplete(_fireFly.OnMoveToScenePointComplete);
  }

  public void MoveToScenePointInstantly(float speed, Vector2 scenePos)
  {
    // The cached transform is set here because this path is reached without the motor's Init being
    // called from MoveInJar.
    _transform = transform;
    _scenePos = scenePos;
    _moveSpeed = speed;
    float moveToScenePosTime = Vector2.Distance(_transform.position, _scenePos) / _moveSpeed;

    // The target is applied in local space, while the duration is measured from the world
    // position.
    Tween tween = _transform.DOLocalMove(_scenePos, moveToScenePosTime)
      .OnComplete(_fireFly.OnMoveToScenePointComplete);
  }

//  UNITY

  protected override void OnMoveComplete()
  {
    // Once the flag is set, the next base completion launches the exit flight instead of
    // continuing the wander.
    if (_moveToScenePoint)
    {
      MoveThroughJarExit();
    }
    else
    {
      base.OnMoveComplete();
    }
  }
}
