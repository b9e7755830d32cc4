/*
 * Holds one book page: its contents in layout order, a shadow image and its visibility. Init
 * passes the page and TravelBookManager to each content, and the book-open, book-close and
 * state-update calls are passed on to every content. GetNewContent picks the first Unlocked
 * content in layout order, or the last one when the order is reversed. The flip and overlap
 * methods show the page and tween its shadow alpha, killing any earlier shadow tween first, so
 * only one fade runs on the shadow at a time.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using TravelBook;
using UnityEngine;
using UnityEngine.UI;

namespace TravelBookInternal
{
  public class TravelBookPage : MonoBehaviour
  {
    /// <summary>
    /// Set for pages whose contents unlock from the end of the layout toward its start.
    /// </summary>
    [SerializeField]
    private bool _isReversedContentUnlockOrder;

    [SerializeField]
    private Canvas _canvas;

    [SerializeField]
    private CanvasGroup _canvasGroup;

    [SerializeField]
    private RectTransform _rectTransform;

    [SerializeField]
    private RawImage _shadow;

    [SerializeField]
    private BaseBacklight _arrowRouteBacklight;

    [SerializeField]
    private BaseBacklight _defaultBacklight;

    [SerializeField]
    private FloatVariable _overlapNormDuration;

    [SerializeField]
    private FloatVariable _shadowEndValue;

    [SerializeField]
    private RandomAudioClipPreset _flipAudioPreset;
    
    [Tooltip("Flip in - page is being flipped and appearing.")]
    [SerializeField]
    private EaseCurvePreset _flipInFadeEase;

    [Tooltip("Flip out - page is being flipped and disappearing.")]
    [SerializeField]
    private EaseCurvePreset _flipOutFadeEase;

    [Tooltip("Overlap off - page is NOT being flipped and appearing under another page.")]
    [SerializeField]
    private EaseCurvePreset _overlapOffFadeEase;

    [Tooltip("Overlap on - page is NOT being flipped and disappearing under another page.")]
    [SerializeField]
    private EaseCurvePreset _overlapOnFadeEase;

    [Tooltip("Contents in layout order.")]
    [SerializeField]
    private TravelBookContent[] _contents;

    private int _id;

    private Tween _tween;

    private GameUIAudioReceiver _audioReceiver;

    public int id => _id;

    /// <summary>
    /// True if any content is Posted; an empty page gives false.
    /// </summary>
    public bool hasPostedContent
    {
      get
      {
        for (int i = 0, iCount = _contents.Length; i < iCount; i++)
        {
          var content = _contents[i];
          if (ContentState.Posted == content.state)
            return true;
        }

        return false;
      }
    }

    public RectTransform rectTransform => _rectTransform;

    public BaseBacklight arrowRouteBacklight => _arrowRouteBacklight;

    public BaseBacklight defaultBacklight => _defaultBacklight;

    public TravelBookContent[] contents => _contents;

    /// <summary>
    /// Must run before state queries, since the contents get their page and manager here.
    /// </summary>
    public void Init(int id)
    {
      _id = id;
      _audioReceiver = GameUIAudioReceiver.I;
      InitContents(TravelBookManager.I);
    }

    public void UpdateContentsState()
    {
      for (int i = 0, iCount = _contents.Length; i < iCount; i++)
      {
        _contents[i].UpdateState(false);
      }
    }

    public void IgnoreContentsStateUpdate()
    {
      for (int i = 0, iCount = _contents.Length; i < iCount; i++)
      {
        _contents[i].IgnoreStateUpdate();
      }
    }

    public void OnBookOpen()
    {
      NotifyContentsOnBookOpen();
    }

    public void OnBookClose()
    {
      HideShadow();

      NotifyContentsOnBookClose();
    }

    private void NotifyContentsOnBookOpen()
    {
      for (int i = 0, iCount = _contents.Length; i < iCount; i++)
      {
        _contents[i].OnBookOpen();
      }
    }

    private void NotifyContentsOnBookClose()
    {
      for (int i = 0, iCount = _contents.Length; i < iCount; i++)
      {
        _contents[i].OnBookClose();
      }
    }

    private void InitContents(TravelBookManager bookManager)
    {
      for (int i = 0, iCount = _contents.Length; i < iCount; i++)
      {
        _contents[i].Init(this, bookManager);
      }
    }

    /// <summary>
    /// With states Posted, Unlocked, Unlocked, the forward search returns index 1 and the reversed
    /// search returns index 2; no Unlocked content gives null.
    /// </summary>
    public TravelBookContent GetNewContent()
    {
      if (_isReversedContentUnlockOrder)
      {
        for (int i = _contents.Length - 1; i > -1; i--)
        {
          var content = _contents[i];
          if (ContentState.Unlocked == content.state)
            return content;
        }
      }
      else
      {
        for (int i = 0, iCount = _contents.Length; i < iCount; i++)
        {
          var content = _contents[i];
          if (ContentState.Unlocked == content.state)
            return content;
        }
      }

      return null;
    }

    /// <summary>
    /// SetUpdate(true) makes the fade ignore Time.timeScale, so it still plays while the game is
    /// paused.
    /// </summary>
    public void OnFlipIn(float flipDuration)
    {
      Enable();
      _tween.KillSafe();
      _shadow.SetAlpha(_shadowEndValue);
      _shadow.enabled = true;
      _tween = _shadow.DOFade(0f, flipDuration)
                .SetUpdate(true)
                .SetEase(_flipOutFadeEase.curve);
    }

    /// <summary>
    /// Only the page turning away plays the flip sound; its shadow fades from zero up to the end
    /// value.
    /// </summary>
    public void OnFlipOut(float flipDuration)
    {
      Enable();
      _audioReceiver.Play(_flipAudioPreset);
      _tween.KillSafe();
      _shadow.SetAlpha(0f);
      _shadow.enabled = true;
      _tween = _shadow.DOFade(_shadowEndValue, flipDuration)
                .SetUpdate(true)
                .SetEase(_flipInFadeEase.curve);
    }

    /// <summary>
    /// Overlap fades last a fraction of the flip: a 0.5 s flip with a normalized duration of 0.6
    /// fades over 0.3 s.
    /// </summary>
    public void OnOverlapOn(float flipDuration)
    {
      Enable();
      _tween.KillSafe();
      _shadow.SetAlpha(0f);
      _shadow.enabled = true;
      _tween = _shadow.DOFade(_shadowEndValue, flipDuration * _overlapNormDuration.value)
                .SetUpdate(true)
                .SetEase(_overlapOnFadeEase.curve);
    }

    public void OnOverlapOff(float flipDuration)
    {
      Enable();
      _tween.KillSafe();
      _shadow.SetAlpha(_shadowEndValue);
      _shadow.enabled = true;
      _tween = _shadow.DOFade(0f, flipDuration * _overlapNormDuration.value)
                .SetUpdate(true)
                .SetEase(_overlapOffFadeEase.curve);
    }

    /// <summary>
    /// Both methods stop any running shadow tween so it can't overwrite the alpha set here.
    /// </summary>
    public void ShowShadow()
    {
      _tween.KillSafe();
      _shadow.SetAlpha(_shadowEndValue);
      _shadow.enabled = true;
    }

    public void HideShadow()
    {
      _tween.KillSafe();
      _shadow.enabled = false;
      _shadow.SetAlpha(0f);
    }

    /// <summary>
    /// Turns the canvas and canvas group on together; Disable turns both off.
    /// </summary>
    public void Enable()
    {
      _canvasGroup.Show();
      _canvas.enabled = true;
    }

    public void Disable()
    {
      _canvas.enabled = false;
      _canvasGroup.Hide();
    }
  }
}
