/*
 * A mobile-only virtual d-pad that appears where the user touches inside this rect and fades out
 * after a delay without input. On other platforms it deactivates its own GameObject in Awake. Each
 * HoldButton under the pad is wrapped by a ProxyButton that intercepts its onHold event, so
 * holding resets the hide timer and releasing starts it, before the original handlers run. Show
 * and Hide switch the canvas group's interactivity and fade it through a single tween, which is
 * killed before each new fade.
 */
using DG.Tweening;
using SC.Math;
using SC.UI;
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;


public class VirtualDPad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    [SerializeField]  float fadeDuration = 0.5f;
    [SerializeField]  float fadeOutDelay = 2f;

    [SerializeField]  CanvasGroup dPad;

    RectTransform dPadTransform;
    RectTransform rectTransform;
    ProxyButton[] proxyButtons;

    Tweener fadeTweener;

    Coroutine hideCoroutine;
    CoroutineUtility.WaitForSecondsExposed waitForSeconds;

    /// <summary>
    /// Added to the clamp frame's height so that vertical clamping barely limits the pad.
    /// </summary>
    const float justBigValue = 1024f;
    bool isVisible;

    void Awake() {
        Init();
    }

    /// <summary>
    /// The public pair also toggles the component's enabled state, and Hide cancels any pending
    /// hide timer.
    /// </summary>
    public void Show() {
        enabled = true;
        Show(fadeDuration);
    }

    public void Hide() {
        enabled = false;
        StopHideCoroutine();
        Hide(fadeDuration);
    }

    /// <summary>
    /// When the pad is hidden, a touch shows it and moves it to the clamped point. When visible, it
    /// moves only if the clamped point is at least √0.75 (about 0.87) of the pad's diagonal away.
    /// For a 100×100 pad the threshold is 15000, so a point 123 units away moves it and one 100
    /// units away does not.
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData) {
        Vector2 localPoint;
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out localPoint);

        if (success) {
            Rect dPadRect = dPadTransform.rect;
            Rect rect = rectTransform.rect;
            // dPad pivot should be (0;0) for frame to work properly
            // Also frame is resized larger to get smooth transitions on frame edge
            rect.position += dPadRect.size * 1.2f * 0.5f; // new pivot is centred
            // Example: a 100×100 pad in an 800×600 rect at (-400,-300) gives a frame at
            // (-340,-240) with size (680,1504).
            rect.size -= dPadRect.size * 1.2f - Vector2.up * justBigValue; // we need infinite height, but we need width to stay

            if (!isVisible) {
                Show(fadeDuration);
                dPadTransform.localPosition = MathExt.Clamp(localPoint, rect);
            } else {
                localPoint = MathExt.Clamp(localPoint, rect);
                float posDelta = ((Vector2)dPadTransform.localPosition - localPoint).sqrMagnitude;
                float minPosDelta = dPadRect.size.sqrMagnitude * 0.75f; // size ^ 2 -> 0.75

                if (posDelta >= minPosDelta) {
                    dPadTransform.localPosition = MathExt.Clamp(localPoint, rect);
                    // Resets the pending hide timer's wait time when the pad jumps, as
                    // PreprocessButton does while a button is held.
                    if (waitForSeconds != null) {
                        waitForSeconds.waitTime = fadeOutDelay;
                    }
                }
            }
        }
    }

    void IPointerUpHandler.OnPointerUp(PointerEventData eventData) {
        // Starts the hide countdown; one that is already running is left alone, not restarted.
        StartHideCoroutine();
    }

    void Init() {
        if (ApplicationUtility.isMobile) {
            dPad.gameObject.SetActive(true);
            dPadTransform = dPad.GetComponent<RectTransform>();
            rectTransform = GetComponent<RectTransform>();

            InitButtons();
            // A zero duration starts the pad hidden without a visible fade.
            Hide(0);
        } else {
            gameObject.SetActive(false);
        }
    }

    void InitButtons() {
        // Only buttons that exist under the pad at Awake are wrapped.
        var buttons = dPadTransform.GetComponentsInChildren<HoldButton>();
        proxyButtons = new ProxyButton[buttons.Length];
        for (int i = 0, n = buttons.Length; i < n; i++) {
            proxyButtons[i] = new ProxyButton(buttons[i], PreprocessButton);
        }
    }

    /// <summary>
    /// Holding resets the hide wait time, and releasing starts the countdown.
    /// </summary>
    void PreprocessButton(bool isBeingHeld) {
        if (isBeingHeld) {
            if (waitForSeconds != null) {
                waitForSeconds.waitTime = fadeOutDelay; // reset waiting time
            }
        } else {
            StartHideCoroutine();
        }
    }

    void SetEnabledAll(bool isEnabled) {
        for (int i = 0, n = proxyButtons.Length; i < n; i++) {
            proxyButtons[i].enabled = isEnabled;
        }
    }

    void Show(float duration) {
        isVisible = true;
        dPad.interactable = true;
        dPad.blocksRaycasts = true;
        FadeTo(1, duration);
        SetEnabledAll(true);
    }

    void Hide(float duration) {
        FadeTo(0, duration);
        SetEnabledAll(false);
        dPad.blocksRaycasts = false;
        dPad.interactable = false;
        isVisible = false;
    }

    void FadeTo(float alpha, float duration) {
        if (fadeTweener != null) {
            fadeTweener.Kill();
        }
        fadeTweener = dPad.DOFade(alpha, duration);
    }

    void StartHideCoroutine() {
        // The null check keeps at most one hide coroutine running.
        if (hideCoroutine == null) {
            hideCoroutine = StartCoroutine(
                InvokeOnTimer(() => {
                    Hide(fadeDuration);
                })
            );
        }
    }

    void StopHideCoroutine() {
        if (hideCoroutine != null) {
            StopCoroutine(hideCoroutine);
            hideCoroutine = null;
        }
    }

    /// <summary>
    /// The wait object is stored in a field so other handlers can reset its time mid-wait.
    /// hideCoroutine is cleared after the action so a later StartHideCoroutine can begin a new
    /// countdown.
    /// </summary>
    IEnumerator InvokeOnTimer(System.Action action) {
        waitForSeconds = new CoroutineUtility.WaitForSecondsExposed(fadeOutDelay);
        yield return waitForSeconds;
        action.Invoke();
        hideCoroutine = null;
    }


    #region Nested types

    /// <summary>
    /// Swaps the button's onHold event for its own and keeps the original, so preprocessAction runs
    /// before the original listeners.
    /// </summary>
    class ProxyButton {
        HoldButton ancestor;
        HoldButton.ButtonHoldEvent onHoldProxy;
        HoldButton.ButtonHoldEvent onHold = new HoldButton.ButtonHoldEvent();
        UnityAction<bool> preprocessAction;

        public bool enabled {
            get { return ancestor.enabled; }
            set { ancestor.enabled = value; }
        }

        public ProxyButton(HoldButton ancestor, UnityAction<bool> preprocessAction)
        {
            this.ancestor = ancestor;
            this.preprocessAction = preprocessAction;
            onHold.AddListener(OnHold);
            onHoldProxy = ancestor.onHold;
            ancestor.onHold = onHold;
        }

        void OnHold(bool isBeingHeld)
        {
            preprocessAction(isBeingHeld);
            onHoldProxy.Invoke(isBeingHeld);
        }

    } // ProxyButton

    #endregion

} // VirtualDPad
