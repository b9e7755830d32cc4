/*
 * Turns single-pointer drags on this UI element into four-way swipes raised through the static
 * onSwipe event. OnBeginDrag records the start point and clears the reported flag. OnDrag moves
 * the optional indicator and, with autoDetect on, reports as soon as the larger auto threshold is
 * passed; otherwise it passes the drag up to the parent. OnEndDrag checks the smaller minimum
 * threshold, and the shared _isDragReported flag keeps each drag to at most one report. Thresholds
 * are read in millimetres when Screen.dpi is known and as screen fractions otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DALRITRO.Utilities;

[RequireComponent(typeof(GraphicEmpty))]
[RequireComponent(typeof(RectTransform))]
[DisallowMultipleComponent]
public class SwipeDetector : UnitySemiSingleton<SwipeDetector>, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public SwipeIndicator swipeIndicator;

    public bool autoDetect = true;

    [Tooltip("The length of the swipe in millimeters (used when screen DPI is detected)")]
    public Vector2 minPhysicalThreshold = Vector2.one * 1.5f;

    [Tooltip("The length of the swipe relative to screen size (used when screen DPI is not detected)")]
    public Vector2 minFallbackThreshold = Vector2.one * 0.075f;

    [Tooltip("The length of the swipe in millimiters (used when screen DPI is detected)")]
    public Vector2 autoPhysicalThreshold = Vector2.one * 25.0f;

    [Tooltip("The length of the swipe relative to screen size (used when screen DPI is not detected)")]
    public Vector2 autoFallbackThreshold = Vector2.one * 0.25f;

    private Vector2 _dragStartPoint;

    /// <summary>
    /// Set false at drag start and true after the first report; while true, CheckDragEnd reports
    /// nothing, so a swipe already reported during the drag is not repeated at its end.
    /// </summary>
    private bool _isDragReported;

    public static event System.Action<Direction> onSwipe;

    public void SetActive(bool isActive)
    {
        this.gameObject.SetActive(isActive);
    }

    void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
    {
        if (this.CheckOneTouch(eventData))
        {
            _isDragReported = false;
            _dragStartPoint = eventData.position;

            if (null != swipeIndicator)
            {
                // ScreenToViewport divides pixels by screen size, giving 0–1 fractions of the
                // screen for the indicator.
                swipeIndicator.viewportPosition = this.ScreenToViewport(_dragStartPoint);
                swipeIndicator.active = true;
            }
        }
    }

    void IDragHandler.OnDrag(PointerEventData eventData)
    {
        if (this.CheckOneTouch(eventData))
        {
            this.UpdateSwipeIndicator(eventData);

            // With autoDetect off, a swipe is only judged at drag end, and the drag itself is sent
            // up the hierarchy starting at transform.parent, which therefore must exist.
            if (autoDetect)
            {
                // Auto-detect swipe direction while dragging
                this.CheckDragEnd(eventData, autoPhysicalThreshold, autoFallbackThreshold);
            }
            else
            {
                // Forward the drag to parent
                ExecuteEvents.ExecuteHierarchy(this.transform.parent.gameObject, eventData, ExecuteEvents.dragHandler);
            }
        }
    }

    void IEndDragHandler.OnEndDrag(PointerEventData eventData)
    {
        if (this.CheckOneTouch(eventData))
        {
            this.CheckDragEnd(eventData, minPhysicalThreshold, minFallbackThreshold);

            if (null != swipeIndicator)
            {
                swipeIndicator.active = false;
            }
        }
    }

    private bool CheckOneTouch(PointerEventData eventData)
    {
        // Accepts the first touch (pointerId 0) or the left mouse button, so other fingers and
        // buttons are ignored by all three drag handlers.
        return 0 == eventData.pointerId ||
               PointerEventData.InputButton.Left == eventData.button;
    }

    private void CheckDragEnd(PointerEventData eventData, Vector2 physicalThreshold, Vector2 fallbackThreshold)
    {
        Vector2 swipe = eventData.position - _dragStartPoint;

        if (!_isDragReported && this.HasPassedThreshold(swipe, physicalThreshold, fallbackThreshold))
        {
            Direction direction = this.GetDirection(swipe);
            DelegateUtility.InvokeSafe(SwipeDetector.onSwipe, direction);
            _isDragReported = true;
        }
    }

    private void UpdateSwipeIndicator(PointerEventData eventData)
    {
        if (null != swipeIndicator)
        {
            Vector2 screenPoint = eventData.position;
            swipeIndicator.viewportPosition = this.ScreenToViewport(screenPoint);
        }
    }

    private bool HasPassedThreshold(Vector2 swipe, Vector2 physicalThreshold, Vector2 fallbackThreshold)
    {
        float dpi = Screen.dpi;

        // DPI is detected - use physical threshold
        if (dpi > 0)
        {
            // 1 inch = 25.4 millimeters
            Vector2 swipeMillimeters = swipe / (dpi * 0.03937008f);
            // swipeMillimeters is the swipe divided by pixels per millimetre (dpi * 0.03937008);
            // at 160 dpi that is about 6.3 px/mm, so a 63 px swipe becomes about 10 mm, past the
            // 1.5 mm minimum but short of the 25 mm auto threshold.
            return this.HasPassedThreshold(swipeMillimeters, physicalThreshold);
        }

        // DPI is not detected - use fallback threshold
        Vector2 swipeFractions = swipe;
        // Each axis is divided by its own screen dimension, so the fallback threshold is a
        // fraction of width horizontally and of height vertically.
        swipeFractions.x /= Screen.width;
        swipeFractions.y /= Screen.height;
        return this.HasPassedThreshold(swipeFractions, fallbackThreshold);
    }

    private Vector2 ScreenToViewport(Vector2 vector)
    {
        vector.x /= Screen.width;
        vector.y /= Screen.height;
        return vector;
    }

    /// <summary>
    /// Check if the given absolute swipe has passed threshold based on threshold ellipse
    /// </summary>
    private bool HasPassedThreshold(Vector2 swipe, Vector2 threshold)
    {
        // The swipe's angle picks the radius of the threshold ellipse in that direction, and the
        // swipe passes when its squared length reaches that squared radius. With equal semiaxes
        // the ellipse is a circle: threshold (1.5, 1.5) gives x = y = 2.25 and r2 = 5.0625 / 2.25
        // = 2.25, so any swipe of 1.5 or more passes.
        float parameter = Mathf.Atan2(swipe.y, swipe.x);

        // Vertical and horizontal semiaxis
        float x = threshold.x * threshold.x;
        float y = threshold.y * threshold.y;

        float cosine = Mathf.Cos(parameter);
        float sine = Mathf.Sin(parameter);

        // Get squared radius from ellipse parametric equation
        float r2 = (x * y) / (x * cosine * cosine + y * sine * sine);

        // Compare squared distances
        return (swipe.sqrMagnitude >= r2);
    }

    /// <summary>
    /// Get direction from swipe vector
    /// </summary>
    private Direction GetDirection(Vector2 swipe)
    {
        // When |x| equals |y| the vertical branch wins. For example, swipe (-30, 20) gives Left
        // and (10, -10) gives Down.
        if (Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
        {
            if (swipe.x > 0)
            {
                return Direction.Right;
            }
            else
            {
                return Direction.Left;
            }
        }
        else
        {
            if (swipe.y > 0)
            {
                return Direction.Up;
            }
            else
            {
                return Direction.Down;
            }
        }
    }

}
