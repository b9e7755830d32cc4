/*
 * Animates one of several sprites spread across a lake. Init, which must come before Reinit,
 * stores the preset and this sprite's index and total count. Each Reinit gives the sprite a
 * horizontal slice of the lake, puts it at a random x inside that slice with a random alpha, and
 * starts two self-restarting tween sequences. One sequence waits, fades alpha to zero, waits and
 * fades back to one. The other waits, slides to one edge of the slice, waits and slides to the
 * other. Disabling hides the sprite and kills both tweens.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace Obstacles.LakeInternal
{
  public class LakeSunRay : MonoBehaviour
  {
    private enum Order
    {
      First,
      Middle,
      Last,
    }

    private Transform _transform;
    private SpriteRenderer _sprite;
    private IceLakeObstaclePreset.SunRay _preset;
    private Tween _fadeTween;
    private Tween _moveTween;
    /// <summary>
    /// Marks the first and last sprites, whose outer edges are held to the ends of the lake instead
    /// of overlapping a neighbour.
    /// </summary>
    private Order _order;
    private int _index;
    private int _totalCount;
    private float _leftEdge;
    private float _rightEdge;
    /// <summary>
    /// World width of the sprite at its local x scale, measured once in Awake.
    /// </summary>
    private float _width;

    private void Awake()
    {
      _transform = transform;
      _sprite = GetComponent<SpriteRenderer>();

      CalculateWidth();
    }

    private void OnEnable()
    {
      _sprite.enabled = true;
    }

    private void OnDisable()
    {
      _sprite.enabled = false;

      TweenUtility.KillSafe(_fadeTween, false);
      TweenUtility.KillSafe(_moveTween, false);
    }

    public void Init(IceLakeObstaclePreset preset, int index, int totalCount)
    {
      _preset = preset.sunRay;

      _index = index;

      _totalCount = totalCount;

      InitOrder();
    }

    public void Reinit(float lakeLength)
    {
      // Enabling the component shows the sprite again after an earlier OnDisable.
      enabled = true;

      ReinitEdges(lakeLength);

      Randomize();

      TweenFade();

      TweenMove();
    }

    private void InitOrder()
    {
      // With a single sprite (index 0, count 1) this first check wins, so it is treated as First
      // rather than Last.
      if (0 == _index)
      {
        _order = Order.First;
      }
      else if (_index == _totalCount - 1)
      {
        _order = Order.Last;
      }
      else
      {
        _order = Order.Middle;
      }
    }

    private void Randomize()
    {
      RandomizeFade();
      RandomizePosition();
    }

    private void RandomizeFade()
    {
      Color color = _sprite.color;
      color.a = Random.value;
      _sprite.color = color;
    }

    private void RandomizePosition()
    {
      Vector3 position = _transform.localPosition;
      position.x = Random.Range(_leftEdge, _rightEdge);
      _transform.localPosition = position;
    }

    private void ReinitEdges(float lakeLength)
    {
      // Clamped to at least 1 so that slices overlap their neighbours and leave no gaps.
      float moveRatio = Mathf.Max(1f, _preset.moveRatioRange.Random());

      // The lake length minus the sprite width is split into equal slices, one per sprite.
      float partSize = (lakeLength - _width) / _totalCount;
      float orderEdge = partSize * _index;

      // E.g. lake 10, width 2 and 4 sprites give slices of 2. Sprite 1 with moveRatio 1.5 gets
      // edges 2 + 2 * (1 - 1.5) = 1 and 2 + 2 * 1.5 = 5. The last sprite's right edge is 6 + 2 =
      // 8.
      _leftEdge = orderEdge + partSize * (_order == Order.First ? 0f : 1f - moveRatio);
      _rightEdge = orderEdge + partSize * (_order == Order.Last ? 1f : moveRatio);
    }

    private void TweenFade()
    {
      if (null != _fadeTween)
      {
        _fadeTween.Kill();
      }

      // The range is read as alpha per second and turned into durations. Alpha 0.4 at speed 2
      // fades out in 0.2 s, and the full fade-in at a separately drawn speed of 2 takes 0.5 s.
      float fadeOutSpeed = _sprite.color.a / _preset.fadeSpeedRange.Random();
      float fadeInSpeed = 1f / _preset.fadeSpeedRange.Random();

      // OnComplete calls TweenFade again, which builds a new sequence with freshly drawn delays
      // and speeds.
      _fadeTween = DOTween.Sequence()
        .AppendInterval(_preset.fadeDelayRange.Random())
        .Append(DOTween
            .ToAlpha(() => _sprite.color, x => _sprite.color = x, 0f, fadeOutSpeed))
        .AppendInterval(_preset.fadeDelayRange.Random())
        .Append(DOTween
            .ToAlpha(() => _sprite.color, x => _sprite.color = x, 1f, fadeInSpeed))
        .OnKill(() => _fadeTween = null)
        .OnComplete(TweenFade);
    }

    private void TweenMove()
    {
      if (null != _moveTween)
      {
        _moveTween.Kill();
      }

      float curXPosition = _transform.localPosition.x;

      float xPosition1 = 0f;
      float xPosition2 = 0f;

      // Picks at random which edge is visited first.
      if (RandomUtility.trueOrFalse)
      {
        xPosition1 = _leftEdge;
        xPosition2 = _rightEdge;
      }
      else
      {
        xPosition1 = _rightEdge;
        xPosition2 = _leftEdge;
      }

      float moveSpeed = _preset.moveSpeedRange.Random();

      // Durations are distance divided by speed, so both legs share one speed. E.g. from x 3 to
      // edge 1 at speed 0.5 takes 4 s, then from 1 to 5 takes 8 s.
      float duration1 = Mathf.Abs(xPosition1 - curXPosition) / moveSpeed;
      float duration2 = Mathf.Abs(xPosition2 - xPosition1) / moveSpeed;

      // Like the fade, this sequence rebuilds itself on completion with new random delays,
      // direction and speed.
      _moveTween = DOTween.Sequence()
        .AppendInterval(_preset.moveDelayRange.Random())
        .Append(_transform.DOLocalMoveX(xPosition1, duration1)
            .SetEase(Ease.InOutCubic))
        .AppendInterval(_preset.moveDelayRange.Random())
        .Append(_transform.DOLocalMoveX(xPosition2, duration2)
            .SetEase(Ease.InOutCubic))
        .OnKill(() => _moveTween = null)
        .OnComplete(TweenMove);
    }

    private void CalculateWidth()
    {
      Sprite sprite = _sprite.sprite;
      Rect rect = sprite.rect;

      // E.g. a 200-pixel-wide sprite at 100 pixels per unit and x scale 1.5 is 3 units wide. Only
      // local scale is used, so any parent scale is not included.
      _width = rect.width * _transform.localScale.x / sprite.pixelsPerUnit;
    }
  }
}
