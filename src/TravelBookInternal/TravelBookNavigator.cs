/*
 * Chooses which spread the book opens on and keeps the page arrows and content backlights locked,
 * unlocked, shown or hidden to match. On book open it picks, in order, a page holding new
 * (Unlocked) content, the last page with Posted content, then the default page. It listens to
 * content post, open and close events and to the worker's before- and after-flip events. Before a
 * flip, input is locked and arrow routes cleared; after a flip, new content is sought again, so a
 * jump to new content takes a flip followed by a second pass that highlights it. An open content
 * locks everything until it closes.
 */
using TravelBook;
using UnityEngine;

namespace TravelBookInternal
{
  public class TravelBookNavigator : MonoBehaviour
  {
    [SerializeField]
    private TravelBookWorker _worker;

    [SerializeField]
    private TravelBookZone _inputZone;

    [SerializeField]
    private TravelBookPage _defaultPage;

    [SerializeField]
    private BaseBacklight _leftArrowBacklight;

    [SerializeField]
    private BaseBacklight _rightArrowBacklight;

    [Tooltip("Pages in unlock order.")]
    [SerializeField]
    private TravelBookPage[] _pages;

    private bool _isInited;

    /// <summary>
    /// Set by the content open and close events; while true, a finished flip only updates arrow
    /// visibility and doesn't unlock anything.
    /// </summary>
    private bool _isContentOpen;

    private GameUIAudioReceiver _audioReceiver;

    private void OnDestroy()
    {
      Unsubscribe();
    }

    /// <summary>
    /// The worker passed in replaces the serialized one, and Init runs once; the event handlers are
    /// only attached here.
    /// </summary>
    public void Init(TravelBookWorker worker)
    {
      if (_isInited)
        return;
      _isInited = true;

      _worker = worker;
      _audioReceiver = GameUIAudioReceiver.I;

      Subscribe();
    }

    /// <summary>
    /// If no page qualifies and no default page is set, no page is opened.
    /// </summary>
    private void OpenPageImmediately()
    {
      if (OpenPageWithNewContentImmediately())
        return;

      if (OpenLastPageWithPostedContentImmediately())
        return;

      OpenDefaultPageImmediately();
    }

    /// <summary>
    /// Arrows stay locked and only the new content's backlight is unlocked, shown and given a tip,
    /// so input is steered to it; arrow routes are not set on this path.
    /// </summary>
    private bool OpenPageWithNewContentImmediately()
    {
      var newContent = GetNewContent();
      if (null != newContent)
      {
        _worker.OpenPageImmediately(newContent.page);
        UpdateArrowsViewAndState();
        LockArrows();
        LockPageBacklightsExcept(_worker.leftPage, newContent);
        LockPageBacklightsExcept(_worker.rightPage, newContent);
        UnlockAndShowNewContentBacklight(newContent);
        return true;
      }

      return false;
    }

    /// <summary>
    /// Searches from the end of the unlock-ordered list, so with pages A, B, C and only A and B
    /// holding Posted content, B opens.
    /// </summary>
    private bool OpenLastPageWithPostedContentImmediately()
    {
      for (var i = _pages.Length - 1; i >= 0; --i)
      {
        var page = _pages[i];
        if (page.hasPostedContent)
        {
          _worker.OpenPageImmediately(page);
          SetArrowRoutes();
          UpdateArrowsViewAndState();
          UnlockOpenPagesBacklights();
          ShowPageDefaultBacklightIfNoArrowIsActive();
          return true;
        }
      }

      return false;
    }

    private bool OpenDefaultPageImmediately()
    {
      if (null == _defaultPage)
        return false;

      _worker.OpenPageImmediately(_defaultPage);
      SetArrowRoutes();
      UpdateArrowsViewAndState();
      UnlockOpenPagesBacklights();
      ShowPageDefaultBacklightIfNoArrowIsActive();

      return true;
    }

    /// <summary>
    /// Returns the first match in unlock order, using each page's own order for its contents.
    /// </summary>
    private TravelBookContent GetNewContent()
    {
      for (int i = 0, iCount = _pages.Length; i < iCount; i++)
      {
        var page = _pages[i];
        var newContent = page.GetNewContent();
        if (null != newContent)
          return newContent;
      }

      return null;
    }

    /// <summary>
    /// If the page is already open the content is highlighted at once; otherwise the flip is
    /// started with everything locked, and after the flip OnAfterFlip calls
    /// NavigateToNewContentOrUnlock, which now finds the page open and takes the first branch.
    /// </summary>
    private void OpenPageWithNewContent(TravelBookContent newContent)
    {
      LockArrows();

      var newContentPage = newContent.page;
      if (_worker.IsPageOpen(newContentPage))
      {
        LockPageBacklightsExcept(_worker.leftPage, newContent);
        LockPageBacklightsExcept(_worker.rightPage, newContent);
        UnlockAndShowNewContentBacklight(newContent);
      }
      else
      {
        LockOpenPagesBacklights();
        _worker.OpenPage(newContentPage);
      }
    }

    private void LockPageBacklightsExcept(TravelBookPage page, TravelBookContent except)
    {
      var contents = page.contents;
      for (int i = 0, iCount = contents.Length; i < iCount; i++)
      {
        var content = contents[i];
        if (content != except)
        {
          content.backlight.Lock();
        }
      }
    }

    private void LockOpenPagesBacklights()
    {
      LockPageBacklights(_worker.leftPage);
      LockPageBacklights(_worker.rightPage);
    }

    private void UnlockOpenPagesBacklights()
    {
      UnlockPageBacklights(_worker.leftPage);
      UnlockPageBacklights(_worker.rightPage);
    }

    private void LockPageBacklights(TravelBookPage page)
    {
      var contents = page.contents;
      for (int i = 0, iCount = contents.Length; i < iCount; i++)
      {
        var content = contents[i];
        content.backlight.Lock();
      }
    }

    /// <summary>
    /// Locked contents get their backlight unlocked but their tip disabled, so they still react
    /// without showing a tip.
    /// </summary>
    private void UnlockPageBacklights(TravelBookPage page)
    {
      var contents = page.contents;
      for (int i = 0, iCount = contents.Length; i < iCount; i++)
      {
        var content = contents[i];
        content.backlight.Unlock();
        if (ContentState.Locked == content.state)
        {
          content.backlight.DisableTip();
        }
      }
    }

    /// <summary>
    /// Used when opening the book, where content backlights are not checked.
    /// </summary>
    private void ShowPageDefaultBacklightIfNoArrowIsActive()
    {
      if (_leftArrowBacklight.isActive || _rightArrowBacklight.isActive)
        return;

      _inputZone.ShowBacklight(_worker.leftPage.defaultBacklight);
    }

    /// <summary>
    /// Falls back to the left page's default backlight only when neither arrow nor any content on
    /// either open page is active.
    /// </summary>
    private void ShowPageDefaultBacklightIfNoneIsActive()
    {
      if (_leftArrowBacklight.isActive || _rightArrowBacklight.isActive)
        return;

      if (HasContentWithActiveBacklight(_worker.leftPage) || HasContentWithActiveBacklight(_worker.rightPage))
        return;

      _inputZone.ShowBacklight(_worker.leftPage.defaultBacklight);
    }

    private bool HasContentWithActiveBacklight(TravelBookPage page)
    {
      var contents = page.contents;
      for (int i = 0, iCount = contents.Length; i < iCount; i++)
      {
        var content = contents[i];
        if (content.backlight.isActive)
          return true;
      }

      return false;
    }

    private void UnlockAndShowNewContentBacklight(TravelBookContent content)
    {
      content.EnableBadge();
      var backlight = content.backlight;
      backlight.Unlock();
      backlight.EnableTip();
      _inputZone.ShowBacklight(backlight);
    }

    private void NavigateToNewContentOrUnlock()
    {
      var newContent = GetNewContent();
      if (null == newContent)
      {
        SetArrowRoutes();
        UpdateArrowsViewAndState();
        UnlockOpenPagesBacklights();
        ShowPageDefaultBacklightIfNoneIsActive();
      }
      else
      {
        OpenPageWithNewContent(newContent);
      }
    }

    /// <summary>
    /// Links each arrow backlight to the backlight route of the page beside it; ClearArrowRoutes
    /// undoes this before each flip.
    /// </summary>
    private void SetArrowRoutes()
    {
      _leftArrowBacklight.route.right = _worker.leftPage.arrowRouteBacklight;
      _rightArrowBacklight.route.left = _worker.rightPage.arrowRouteBacklight;
    }

    private void ClearArrowRoutes()
    {
      _leftArrowBacklight.route.right = null;
      _rightArrowBacklight.route.left = null;
    }

    private void LockArrows()
    {
      _leftArrowBacklight.Lock();
      _rightArrowBacklight.Lock();
    }

    private void LockAndDisableArrowsIfCantFlip(BaseBacklight arrow, bool canFlip)
    {
      if (!canFlip)
      {
        arrow.Lock();
        arrow.gameObject.SetActive(false);
      }
    }

    private void UpdateArrowsViewAndState()
    {
      UpdateArrowsViewAndState(_leftArrowBacklight, _worker.canFlipLeft);
      UpdateArrowsViewAndState(_rightArrowBacklight, _worker.canFlipRight);
    }

    private void UpdateArrowsViewAndState(BaseBacklight arrow, bool canFlip)
    {
      if (canFlip)
      {
        arrow.gameObject.SetActive(true);
        arrow.Unlock();
      }
      else
      {
        arrow.Lock();
        arrow.gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// Changes visibility only; arrows locked in OnBeforeFlip stay locked until a later call
    /// unlocks them.
    /// </summary>
    private void UpdateArrowsView()
    {
      _leftArrowBacklight.gameObject.SetActive(_worker.canFlipLeft);
      _rightArrowBacklight.gameObject.SetActive(_worker.canFlipRight);
    }

    /// <summary>
    /// Keeps an arrow hidden for the current spread from being unlocked when a content closes.
    /// </summary>
    private void UnlockArrowBacklightIfGameObjectIsActive(BaseBacklight arrow)
    {
      if (arrow.gameObject.activeSelf)
        arrow.Unlock();
    }

    public void OnBookOpen()
    {
      OpenPageImmediately();
    }

    public void OnBookClose()
    {
      _worker.CompletePageFlipImmediately();
    }

    private void OnContentPost(TravelBookContent content)
    {
      NavigateToNewContentOrUnlock();
    }

    private void OnContentOpen(TravelBookContent content)
    {
      _isContentOpen = true;

      _leftArrowBacklight.Lock();
      _rightArrowBacklight.Lock();
      LockOpenPagesBacklights();
    }

    /// <summary>
    /// Restores input after a content closes and re-sets the arrow routes from the pages now open.
    /// </summary>
    private void OnContentClose(TravelBookContent content)
    {
      _isContentOpen = false;

      UnlockArrowBacklightIfGameObjectIsActive(_leftArrowBacklight);
      UnlockArrowBacklightIfGameObjectIsActive(_rightArrowBacklight);
      UnlockOpenPagesBacklights();
      ShowPageDefaultBacklightIfNoneIsActive();

      SetArrowRoutes();
    }

    /// <summary>
    /// Locks input before the pages change so nothing on the old spread reacts mid-flip.
    /// </summary>
    private void OnBeforeFlip(TravelBookWorker.Direction direction)
    {
      ClearArrowRoutes();
      LockArrows();
      LockOpenPagesBacklights();
    }

    /// <summary>
    /// Post-flip navigation waits while a content is open; the close handler restores input
    /// instead.
    /// </summary>
    private void OnAfterFlip(TravelBookWorker.Direction direction)
    {
      UpdateArrowsView();

      if (!_isContentOpen)
        NavigateToNewContentOrUnlock();
    }

    private void Subscribe()
    {
      TravelBookContent.onPost += OnContentPost;
      TravelBookContent.onOpen += OnContentOpen;
      TravelBookContent.onClose += OnContentClose;
      _worker.onBeforeFlip += OnBeforeFlip;
      _worker.onAfterFlip += OnAfterFlip;
    }

    private void Unsubscribe()
    {
      TravelBookContent.onPost -= OnContentPost;
      TravelBookContent.onOpen -= OnContentOpen;
      TravelBookContent.onClose -= OnContentClose;
      // _worker is null if Init never ran and no worker was set in the inspector, so the flip
      // handlers are detached only when a worker exists.
      if (null != _worker)
      {
        _worker.onBeforeFlip -= OnBeforeFlip;
        _worker.onAfterFlip -= OnAfterFlip;
      }
    }

    public void OnLeftArrowButtonPress()
    {
      _audioReceiver.Click();
      _worker.FlipLeftPage();
    }

    public void OnRightArrowButtonPress()
    {
      _audioReceiver.Click();
      _worker.FlipRightPage();
    }
  }
}
