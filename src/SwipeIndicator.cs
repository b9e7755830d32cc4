/*
 * A trail-rendered swipe marker on a UI canvas, placed in canvas-relative coordinates and given a
 * trail width in physical millimetres when the screen DPI is known. Awake finds the nearest canvas
 * above its parent and sizes the trail from that canvas's world camera.
 */
using UnityEngine;


[DisallowMultipleComponent]
[RequireComponent(typeof(TrailRenderer))]
[RequireComponent(typeof(RectTransform))]
public class SwipeIndicator : MonoBehaviour {

    [Tooltip("Width in millimeters (used when screen DPI is detected)")]
    public float physicalWidth = 5f;
    [Tooltip("Width in screen units (used when screen DPI is not detected)")]
    public float unitWidth = 0.25f;

    RectTransform _canvasRectTransform;
    RectTransform _rectTransform;
    TrailRenderer _trail;

    void Awake() {
        // The search starts at the parent, so the indicator must sit under a canvas; that canvas's
        // worldCamera drives the width.
        var canvas = transform.parent.GetComponentInParent<Canvas>();
        _canvasRectTransform = canvas.GetComponent<RectTransform>();
        _rectTransform = GetComponent<RectTransform>();
        _trail = GetComponent<TrailRenderer>();

        SetWidth(canvas.worldCamera);
    }

    public bool active {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    /// <summary>
    /// Position as proportion of canvas rect size (usually -0.5f..+0.5f on both axes)
    /// </summary>
    public Vector2 viewportPosition {
        // Divides the anchored position by the canvas rect size, so x = 480 on a 960-wide canvas
        // reads 0.5; the setter multiplies back.
        get {
            Vector2 p = _rectTransform.anchoredPosition;
            p.x /= _canvasRectTransform.rect.width;
            p.y /= _canvasRectTransform.rect.height;
            return p;
        }
        set {
            Vector2 p = value;
            p.x *= _canvasRectTransform.rect.width;
            p.y *= _canvasRectTransform.rect.height;
            _rectTransform.anchoredPosition = p;
        }
    }

    /// <summary>
    /// Converts millimetres to pixels, then pixels to world units using the camera's visible
    /// height, 2 × orthographicSize over Screen.height. Without a camera, or when Screen.dpi
    /// reports 0, the fixed unitWidth is used.
    /// </summary>
    void SetWidth(Camera cam) {
        float dpi = Screen.dpi;
        if (cam != null && dpi > 0) {
            const float inchesInMillimeter = 1f / 25.4f;
            // 5 mm at 254 dpi is 50 px. With orthographicSize 5 and a screen height of 1000 this
            // gives 50 * 10 / 1000 = 0.5.
            _trail.widthMultiplier = physicalWidth * dpi * inchesInMillimeter * (2f * cam.orthographicSize) / Screen.height;
        } else {
            _trail.widthMultiplier = unitWidth;
        }
    }

} // SwipeIndicator
