/*
 * Keeps the book's contents reachable by name and chained in reading order, and tracks which one
 * is open. Init reads every page's contents into a name-keyed map and links them into a prev/next
 * chain across page boundaries. The static content open and close events update the open content
 * and fade a screen dimmer. State changes reported by TravelBookManager are forwarded to the
 * matching content. Stepping to the previous or next content skips anything not yet Posted, and
 * the close-book and close-content buttons are shown and hidden through their backlights.
 */
using System.Collections.Generic;
using DG.Tweening;
using DALRITRO.Utilities;
using TravelBook;
using UnityEngine;

namespace TravelBookInternal
{
  public class TravelBookContentManager : MonoBehaviour
  {
    /// <summary>
    /// Used only as a capacity hint: 5 pages give an initial dictionary capacity of 20, and more
    /// contents per page just let it grow.
    /// </summary>
    private const int kEstimatePerPageContentCount = 4;

    [SerializeField]
    private TravelBookWorker _worker;

    [SerializeField]
    private Eclipse _eclipse;

    [SerializeField]
    private Transform _closeContentButtonUsualPoint;

    [SerializeField]
    private BaseBacklight _closeBookBackBacklight;

    [SerializeField]
    private BaseBacklight _closeBookFrontBacklight;

    [SerializeField]
    private BaseBacklight _closeContentBackBacklight;

    [SerializeField]
    private BaseBacklight _closeContentFrontBacklight;

    [SerializeField]
    private TravelBookPage[] _pages;

    [Header("Audio")]
    [SerializeField]
    private SwitchContentAudioPlayer _switchContentAudioPlayer;

    /// <summary>
    /// Makes Init run once; a second call would re-add contents and throw on duplicate keys.
    /// </summary>
    private bool _isInited;

    /// <summary>
    /// Set before an immediate switch so the close and open event handlers skip the dimmer fade;
    /// cleared in OnContentOpen.
    /// </summary>
    private bool _isOpeningContentImmediately;

    /// <summary>
    /// Set and cleared only by the content open and close events, so it is null whenever no content
    /// is showing.
    /// </summary>
    private TravelBookContent _openContent;

    private Dictionary<ContentName, TravelBookContent> _contents;

    /// <summary>
    /// Not a plain read: every page refreshes its contents' state before the check, so each access
    /// can change content state.
    /// </summary>
    public bool hasNewContent
    {
      get
      {
        UpdateContentsState();

        return HasNewContent();
      }
    }

    private void OnDestroy()
    {
      Unsubscribe();
    }

    public void Init()
    {
      if (_isInited)
        return;
      _isInited = true;

      AddContents();
      Subscribe();
    }

    /// <summary>
    /// The chain follows page order, then each page's content order, so the last content of one
    /// page links to the first of the next; the first content has no prev and the last has no next.
    /// </summary>
    private void AddContents()
    {
      var pageCount = _pages.Length;
      var estimateContentCount = pageCount * kEstimatePerPageContentCount;
      _contents = new Dictionary<ContentName, TravelBookContent>(estimateContentCount, Comparers.TravelBookContentNameComparer);

      TravelBookContent prev = null;
      for (var i = 0; i < pageCount; i++)
      {
        var page = _pages[i];

        var pageContents = page.contents;
        for (int j = 0, jCount = pageContents.Length; j < jCount; j++)
        {
          var content = pageContents[j];

          // Dictionary.Add throws if two contents share a name, so names must be unique across all
          // pages.
          _contents.Add(content.contentName, content);

          content.SetContentManager(this);

          if (null != prev)
            prev.next = content;
          content.prev = prev;

          prev = content;
        }
      }
    }

    /// <summary>
    /// Walks prev links past every content that is not Posted; if none is found the open content
    /// stays and no switch sound plays.
    /// </summary>
    public void OpenPrevContentImmediately()
    {
      if (null == _openContent)
        return;

      var prevContent = _openContent.prev;
      while (null != prevContent && ContentState.Posted != prevContent.state)
      {
        prevContent = prevContent.prev;
      }

      if (null != prevContent)
      {
        OpenContentImmediately(prevContent);
        _switchContentAudioPlayer.OnPrevContentSwitch();
      }
    }

    /// <summary>
    /// Mirrors OpenPrevContentImmediately along next links and plays the higher-pitched sound.
    /// </summary>
    public void OpenNextContentImmediately()
    {
      if (null == _openContent)
        return;

      var nextContent = _openContent.next;
      while (null != nextContent && ContentState.Posted != nextContent.state)
      {
        nextContent = nextContent.next;
      }

      if (null != nextContent)
      {
        OpenContentImmediately(nextContent);
        _switchContentAudioPlayer.OnNextContentSwitch();
      }
    }

    /// <summary>
    /// Only reached with a non-null open content, because both callers return early when nothing is
    /// open.
    /// </summary>
    private void OpenContentImmediately(TravelBookContent content)
    {
      _isOpeningContentImmediately = true;
      // The flag is raised first so that the close and the following open skip the fade-out and
      // fade-in and the dimmer stays as it is.
      _openContent.Close(false);

      // Any running flip is finished before the target page opens.
      _worker.CompletePageFlipImmediately();
      _worker.OpenPage(content.page);

      content.OpenImmediately();
    }

    public void IgnoreContentsStateUpdate()
    {
      for (int i = 0, iCount = _pages.Length; i < iCount; i++)
      {
        _pages[i].IgnoreContentsStateUpdate();
      }
    }

    private void UpdateContentsState()
    {
      for (int i = 0, iCount = _pages.Length; i < iCount; i++)
      {
        _pages[i].UpdateContentsState();
      }
    }

    private bool HasNewContent()
    {
      for (int i = 0, iCount = _pages.Length; i < iCount; i++)
      {
        var page = _pages[i];
        var newContent = page.GetNewContent();
        if (null != newContent)
          return true;
      }

      return false;
    }

    private void NotifyPagesOnBookOpen()
    {
      for (int i = 0, iCount = _pages.Length; i < iCount; i++)
      {
        _pages[i].OnBookOpen();
      }
    }

    private void NotifyPagesOnBookClose()
    {
      for (int i = 0, iCount = _pages.Length; i < iCount; i++)
      {
        _pages[i].OnBookClose();
      }
    }

    public void OnBookOpen()
    {
      DisableCloseContentButton();
      EnableCloseBookButton();

      NotifyPagesOnBookOpen();
    }

    public void OnBookClose()
    {
      NotifyPagesOnBookClose();
    }

    /// <summary>
    /// Each backlight's GameObject is activated before it is unlocked; the disable methods lock
    /// before deactivating.
    /// </summary>
    public void EnableCloseBookButton()
    {
      _closeBookBackBacklight.gameObject.SetActive(true);
      _closeBookBackBacklight.Unlock();

      _closeBookFrontBacklight.gameObject.SetActive(true);
      _closeBookFrontBacklight.Unlock();
    }

    public void DisableCloseBookButton()
    {
      _closeBookBackBacklight.Lock();
      _closeBookBackBacklight.gameObject.SetActive(false);

      _closeBookFrontBacklight.Lock();
      _closeBookFrontBacklight.gameObject.SetActive(false);
    }

    public void EnableCloseContentBackButton()
    {
      _closeContentBackBacklight.gameObject.SetActive(true);
      _closeContentBackBacklight.Unlock();
    }

    /// <summary>
    /// The front backlight is moved before it is shown; EnableCloseContentButton passes the usual
    /// point, other callers may pass any position.
    /// </summary>
    public void EnableCloseContentFrontButton(Vector3 position)
    {
      _closeContentFrontBacklight.transform.position = position;
      _closeContentFrontBacklight.gameObject.SetActive(true);
      _closeContentFrontBacklight.Unlock();
    }

    public void EnableCloseContentButton()
    {
      EnableCloseContentBackButton();
      EnableCloseContentFrontButton(_closeContentButtonUsualPoint.position);
    }

    public void DisableCloseContentButton()
    {
      _closeContentBackBacklight.Lock();
      _closeContentBackBacklight.gameObject.SetActive(false);

      _closeContentFrontBacklight.Lock();
      _closeContentFrontBacklight.gameObject.SetActive(false);
    }

    public void OnCloseButtonPress()
    {
      if (null != _openContent)
        _openContent.Close(true);
    }

    /// <summary>
    /// The indexer throws if the manager reports a name that no page registered.
    /// </summary>
    private void OnContentStateChanged(ContentName name, ContentState prevState, ContentState newState)
    {
      _contents[name].UpdateState(newState);
    }

    /// <summary>
    /// Clearing the flag here ends the immediate switch, so later normal opens fade in again.
    /// </summary>
    private void OnContentOpen(TravelBookContent content)
    {
      _openContent = content;

      if (!_isOpeningContentImmediately)
        _eclipse.FadeIn();

      _isOpeningContentImmediately = false;
    }

    private void OnContentClose(TravelBookContent content)
    {
      _openContent = null;

      if (!_isOpeningContentImmediately)
        _eclipse.FadeOut();
    }

    private void Subscribe()
    {
      TravelBookContent.onOpen += OnContentOpen;
      TravelBookContent.onClose += OnContentClose;

      TravelBookManager.I.onContentStateChanged += OnContentStateChanged;
    }

    private void Unsubscribe()
    {
      TravelBookContent.onOpen -= OnContentOpen;
      TravelBookContent.onClose -= OnContentClose;

      // The manager handler is removed only while isDestroyed is false, so teardown order between
      // the two objects doesn't matter.
      if (!TravelBookManager.isDestroyed)
        TravelBookManager.I.onContentStateChanged -= OnContentStateChanged;
    }

    /// <summary>
    /// Fade-in always starts from the minimum alpha; fade-out starts from whatever alpha the dimmer
    /// has at that moment.
    /// </summary>
    [System.Serializable]
    private class Eclipse
    {
      [SerializeField]
      private float _fadeInDuration = 0.3f;

      /// <summary>
      /// Left at zero unless set in the inspector, which makes the fade-out take no time.
      /// </summary>
      [SerializeField]
      private float _fadeOutDuration;

      [SerializeField]
      private float _maxAlpha = 0.7f;

      [SerializeField]
      private float _minAlpha;

      [SerializeField]
      private UIEclipse _eclipse;

      public void FadeIn()
      {
        _eclipse
          .From(_minAlpha)
          .To(_maxAlpha)
          .During(_fadeInDuration)
          .Fade();
      }

      public void FadeOut()
      {
        _eclipse
          .To(_minAlpha)
          .During(_fadeOutDuration)
          .Fade();
      }
    }
    
    /// <summary>
    /// The same clip plays for both directions; backward picks a pitch in the lower range (0.8–0.9
    /// by default) and forward one in the higher range (1.1–1.2).
    /// </summary>
    [System.Serializable]
    private class SwitchContentAudioPlayer
    {
      [SerializeField]
      private AudioClip _audioClip;

      [SerializeField]
      private float _volume = 0.7f;

      [SerializeField]
      private FloatRange _lowPitchRange = new FloatRange(0.8f, 0.9f);

      [SerializeField]
      private FloatRange _highPitchRange = new FloatRange(1.1f, 1.2f);

      public void OnPrevContentSwitch()
      {
        GameUIAudioReceiver.I.Play(_audioClip, _volume, _lowPitchRange.Random());
      }

      public void OnNextContentSwitch()
      {
        GameUIAudioReceiver.I.Play(_audioClip, _volume, _highPitchRange.Random());
      }
    }
  }

}
