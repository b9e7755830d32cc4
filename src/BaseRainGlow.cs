/*
 * Scales a rain glow sprite vertically with DOTween as rain starts and stops. Subclasses call Init
 * first, then SetRainState on each rain change. The state property switches the GameObject on or
 * off and snaps the glow straight to full or zero height. Rain changes animate the glow, but only
 * while the object is active.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

public abstract class BaseRainGlow : MonoBehaviour
{
  private const float kRainGlowMinScale = 0;
  private const float kRainGlowMaxScale = 1;

  private const float kRainGlowBeginDelay = 0.5f;
  private const float kRainGlowBeginDuration = 1f;

  private const float kRainGlowEndDelay = 0.25f;
  private const float kRainGlowEndDuration = 0.7f;

  [SerializeField]
  protected SpriteRenderer _rainGlowSprite;

  protected Transform _transform;

  protected Vector3 _rainGlowMinScale;
  protected Vector3 _rainGlowMaxScale;

  /// <summary>
  /// Each tween's OnKill sets this back to null, so it is null whenever no glow tween is running.
  /// </summary>
  protected Tween _rainGlowTween;

  protected bool _rainState;

  public bool state
  {
    get
    {
      return gameObject.activeInHierarchy;
    }
    set
    {
      gameObject.SetActive(value);

      // Hide also runs when deactivating, so a later reactivation starts at zero height unless it
      // is raining.
      if(value && _rainState)
        Show();
      else
        Hide();
    }
  }

  public float length
  {
    get
    {
      return _rainGlowSprite.size.x;
    }
    set
    {
      _rainGlowSprite.SetWidth(value);
    }
  }

  public virtual void Init()
  {
    _transform = transform;
    
    _rainGlowMaxScale = new Vector3(1, 1, 1);
    _rainGlowMinScale = new Vector3(1, 0, 1);
  }

  protected void SetRainState(bool rainState)
  {
    _rainState = rainState;

    if(rainState)
      OnRainBegin();
    else
      OnRainEnd();
  }

  protected void OnRainBegin()
  {
    if(!state)
      return;
    
    // Stops any half-finished grow or shrink so two tweens never fight over the Y scale.
    TweenUtility.KillSafe(_rainGlowTween);

    _rainGlowSprite.enabled = true;

    _rainGlowTween = _transform
      .DOScaleY(kRainGlowMaxScale, kRainGlowBeginDuration)
      .SetDelay(kRainGlowBeginDelay)
      .OnKill(() => _rainGlowTween = null);
  }

  protected void OnRainEnd()
  {
    if(!state)
      return;

    TweenUtility.KillSafe(_rainGlowTween);

    _rainGlowTween = _transform
      .DOScaleY(kRainGlowMinScale, kRainGlowEndDuration)
      .SetDelay(kRainGlowEndDelay)
      .OnComplete(() => _rainGlowSprite.enabled = false)
      .OnKill(() => _rainGlowTween = null);
  }

  private void Show()
  {
    _rainGlowSprite.enabled = true;
    _transform.localScale = _rainGlowMaxScale;
  }

  private void Hide()
  {
    _rainGlowSprite.enabled = false;
    _transform.localScale = _rainGlowMinScale;
  }
}
