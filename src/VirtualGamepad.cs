/*
 * A mobile-only floating thumbstick. Pressing places the ring at the touch point and fades it in,
 * dragging moves the stick inside the ring and writes a direction into stickDir, and releasing
 * fades it out and zeroes both. The length of stickDir reaches at most 1, because the drag is
 * scaled by sensitivity and capped at the elliptical ring boundary. Enabling or disabling the
 * component also zeroes stickDir.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;


public class VirtualGamepad : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler {

    [HideInInspector]
    public Vector2 stickDir = Vector2.zero;

    [SerializeField]  float fadeDuration = 0.5f;
    [SerializeField]
    [Range(0, 1)]   float sensitivity = 0.1f;


    [SerializeField]
    [Space]
    [Header("Controls")]
    CanvasGroup canvasGroup;
    [SerializeField]  RectTransform ring;
    [SerializeField]  RectTransform stick;
    [SerializeField]  float ringStickGap;

    RectTransform rectTransform;
    Vector2 center = Vector2.zero;
    /// <summary>
    /// The alpha set in the editor, remembered because Init zeroes the alpha and fading in must
    /// restore it.
    /// </summary>
    float canvasGroupInitialAlpha;

    Tweener fadeTweener;

    void Awake() {
        Init();
    }

    void OnEnable() {
        stickDir = Vector2.zero;
    }

    void OnDisable() {
        stickDir = Vector2.zero;
        canvasGroup.alpha = 0;
    }

    public void OnPointerDown(PointerEventData eventData) {
        Vector2 localPoint;
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out localPoint);

        if (success) {
            FadeTo(canvasGroupInitialAlpha);
            center = localPoint;
            ring.localPosition = center;
        }
    }

    public void OnPointerUp(PointerEventData eventData) {
        // Hide
        FadeTo(0);

        // Reset
        stick.localPosition = Vector2.zero;
        stickDir = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData) {
        Vector2 localPoint;
        bool success = RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out localPoint);

        if (success) {
            Vector2 dir = localPoint - center;
            Vector2 dirN = dir.normalized;
            float angle = Mathf.Atan2(dir.y, dir.x);

            // The farthest the stick may go along the drag angle: the radius of an ellipse whose
            // half-axes are half the ring-minus-stick size, less the gap.
            float radTargetClamp = EllipseRadiusAtAngle((ring.rect.size - stick.rect.size) * 0.5f, angle) - ringStickGap;
            // The drag distance times sensitivity, so 300 units at 0.1 gives 30.
            float radClampSqr = dir.magnitude * sensitivity;

            Vector2 value = dirN * Mathf.Min(radClampSqr, radTargetClamp); // stick local position size
            stick.localPosition = value;
            // Clamped like the stick: 30 / 50 gives 0.6, and dragging 1000 units gives 50 / 50 = 1.
            stickDir = dirN * Mathf.Min(radClampSqr, radTargetClamp) / radTargetClamp;
        }
    }

    void Init() {
        if (ApplicationUtility.isMobile) {
            ring.gameObject.SetActive(true);
            rectTransform = GetComponent<RectTransform>();
            canvasGroupInitialAlpha = canvasGroup.alpha;
            canvasGroup.alpha = 0;
        } else {
            gameObject.SetActive(false);
        }
    }

    void FadeTo(float alpha) {
        if (fadeTweener != null) {
            fadeTweener.Kill();
        }
        fadeTweener = canvasGroup.DOFade(alpha, fadeDuration);
    }

    float EllipseRadiusAtAngle(Vector2 size, float radians) {
        return EllipseRadiusAtAngle(size.x, size.y, radians);
    }

    /// <summary>
    /// Polar radius of an ellipse with half-axes a and b. For a = 60 and b = 40, angle 0 gives
    /// 60·40/40 = 60, and 90° gives 40.
    /// </summary>
    float EllipseRadiusAtAngle(float a, float b, float radians) {
        float sin = Mathf.Sin(radians);
        float cos = Mathf.Cos(radians);
        return a * b / Mathf.Sqrt(a * a * sin * sin + b * b * cos * cos);
    }

} // VirtualGamepad
