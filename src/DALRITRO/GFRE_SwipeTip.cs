/*
 * Animates a ring and a SwipeIndicator across the canvas to demonstrate a swipe in one of four
 * directions. Show restarts a coroutine that repeats the gesture: the ring appears at the start
 * point and shrinks briefly as a tap, then both are tweened to the end point and hidden when the
 * tween completes. Positions are kept as fractions of the canvas size, and the ring's size comes
 * from the screen DPI.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO
{
    [DisallowMultipleComponent]
    [RequireComponent(typeof(RectTransform))]
    public class GFRE_SwipeTip : MonoBehaviour
    {
        private const float duration = 0.5f;
        private const float tapDelay = 0.2f;
        private const float waitTime = 1.1f;
        private const Ease easing = Ease.InCubic;
        
        [SerializeField]
        private SwipeIndicator swipeIndicator;

        [Tooltip("Size in millimeters (used when screen DPI is detected)")]
        public float physicalSize = 10f;
        [Tooltip("Size in screen units (used when screen DPI is not detected)")]
        public float unitSize = 16f;
        
        private RectTransform rectTransform;
        private RectTransform canvasRectTransform;
        private GraphicRing ring;
        private Coroutine showCoroutine;
        
        /// <summary>
        /// Start and end points are fractions of the canvas width and height, and each swipe spans
        /// half the canvas along its axis; Down, for example, runs from 0.75 to 0.25 in y.
        /// </summary>
        private readonly Dictionary<Direction, Vector2Pair> swipeMap = new Dictionary<Direction, Vector2Pair>
        {
            {Direction.Down, new Vector2Pair(new Vector2(0.5f, 0.75f), new Vector2(0.5f, 0.25f))},
            {Direction.Left, new Vector2Pair(new Vector2(0.75f, 0.5f), new Vector2(0.25f, 0.5f))},
            {Direction.Right, new Vector2Pair(new Vector2(0.25f, 0.5f), new Vector2(0.75f, 0.5f))},
            {Direction.Up, new Vector2Pair(new Vector2(0.5f, 0.25f), new Vector2(0.5f, 0.75f))}
        };
        
        #region MonoBehaviour
        
        private void Awake()
        {
            // Searches from the parent upward for the canvas whose rect converts viewport
            // fractions to anchored positions.
            var canvas = transform.parent.GetComponentInParent<Canvas>();
            canvasRectTransform = canvas.GetComponent<RectTransform>();
            
            rectTransform = GetComponent<RectTransform>();
            ring = GetComponent<GraphicRing>();
        }

        private void Start()
        {
            active = false;
            swipeIndicator.active = false;
            SetWidth();
        }
        
        #endregion
        
        public void Show(Direction direction, int times)
        {
            // A new call replaces any running sequence rather than queuing after it.
            if(showCoroutine != null)
                StopCoroutine(showCoroutine);

            showCoroutine = StartCoroutine(ShowCoroutine(direction, times));
        }

        private IEnumerator ShowCoroutine(Direction direction, int times)
        {
            for (int i = 0; i < times; ++i)
            {
                // The nested routine returns after the 0.2 s tap delay while its 0.5 s tweens run
                // on, so with the 1.1 s wait each repetition takes about 1.3 s.
                yield return Show(direction);
                yield return new WaitForSeconds(waitTime);
            }
        }

        private IEnumerator Show(Direction direction)
        {
            Vector2Pair swipe = swipeMap[direction];
            viewportPosition = swipeIndicator.viewportPosition = swipe.from;
            active = true;
            // Shrinking to 0.75 over tapDelay acts as the tap before the drag; the active setter
            // restores scale 1 on the next show.
            rectTransform.DOScale(Vector3.one * 0.75f, tapDelay);
            yield return new WaitForSeconds(tapDelay);
            swipeIndicator.active = true;
            DOTween.To(() => viewportPosition, x => viewportPosition = x, swipe.to, duration).SetEase(easing).OnComplete(() => active = false);
            DOTween.To(() => swipeIndicator.viewportPosition, x => swipeIndicator.viewportPosition = x, swipe.to, duration).SetEase(easing)
                .OnComplete(() => swipeIndicator.active = false);
        }

        private bool active
        {
            // Visibility is read from the ring alone; setting it also toggles the indicator and,
            // when showing, restores full scale.
            get => ring.enabled;
            set
            {
                if(value)
                    rectTransform.localScale = Vector3.one;
                ring.enabled = value;
                swipeIndicator.active = value;
            }
        }
        
        private Vector2 viewportPosition
        {
            get
            {
                Vector2 position = rectTransform.anchoredPosition;
                // The anchored position is divided by the canvas size, so on a 1080×1920 canvas an
                // anchored (540, 1440) reads as (0.5, 0.75).
                position.x /= canvasRectTransform.rect.width;
                position.y /= canvasRectTransform.rect.height;
                return position;
            }
            set
            {
                Vector2 normalized = value;
                normalized.x *= canvasRectTransform.rect.width;
                normalized.y *= canvasRectTransform.rect.height;
                rectTransform.anchoredPosition = normalized;
            }
        }
        
        private void SetWidth()
        {
            float canvasHeight = canvasRectTransform.rect.height;
            float dpi = Screen.dpi;
            // Millimeters times 0.03937008 gives inches, times DPI gives pixels, and canvasHeight
            // / Screen.height converts pixels to canvas units. For example, 10 mm at 400 dpi is
            // about 157.5 px, or 126 units for a 1920-high canvas on a 2400-pixel screen. When DPI
            // is unknown (0), unitSize is used directly.
            float unit = dpi > 0 ? physicalSize * dpi * 0.03937008f * canvasHeight / Screen.height : unitSize;
            rectTransform.sizeDelta = Vector2.one * unit;
        }
        
        private struct Vector2Pair
        {
            public Vector2 from;
            public Vector2 to;

            public Vector2Pair(Vector2 from, Vector2 to)
            {
                this.from = from;
                this.to = to;
            }
        }
    }
}
