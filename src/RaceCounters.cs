/*
 * Fades a canvas group of race counters in and out over one second, returning to the alpha the
 * group had at Awake.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

public class RaceCounters : MonoBehaviour
{
  protected const float kFadeDuration = 1;

  [SerializeField]
  protected CanvasGroup _canvasGroup;
  
  protected float _normalAlpha;

  protected Tween _fadeTween;

  protected virtual void Awake()
  {
    _normalAlpha = _canvasGroup.alpha;
  }

  public void Show()
  {
    // Kills any running fade first so that Show and Hide never overlap.
    TweenUtility.KillSafe(_fadeTween);
    _fadeTween = _canvasGroup.DOFade(_normalAlpha, kFadeDuration);
  }

  public void Hide()
  {
    TweenUtility.KillSafe(_fadeTween);
    _fadeTween = _canvasGroup.DOFade(0, kFadeDuration);
  }

  public void HideImmediately()
  {
    TweenUtility.KillSafe(_fadeTween);
    _canvasGroup.alpha = 0;
  }
}
