/*
 * Turns the pages of a book of RectTransform pages, where even ids count as left pages and
 * _rightPageId names the open spread. Init measures _root once to get the bottom corners, spine
 * points and two radii. Each flip call starts a coroutine that, for every leaf, reparents pages
 * through OnBeforeFlipRight or OnBeforeFlipLeft. It then moves a page corner along a curve each
 * frame and places _flipRoot on the fold line. OnAfterFlip settles the new spread, and _isFlipping
 * blocks new flips until the coroutine ends or CompletePageFlipImmediately cuts it short.
 */
using System;
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace TravelBookInternal
{
    public class TravelBookWorker : MonoBehaviour
    {
        public enum Direction
        {
            Left,
            Right
        }

        public enum Flip
        {
            Short,
            Long
        }

        private const int kBroadsidePageCount = 2;

        private static readonly Vector2 kV3Zero = Vector3.zero;
        private static readonly Vector2 kV3One = Vector3.one;
        private static readonly Vector2 kV2Zero = Vector2.zero;
        private static readonly Vector2 kV2OneZero = new Vector2(1f, 0f);

        private static readonly Vector2 kLeftPageFlipPivot = new Vector2(0f, 0.35f);
        private static readonly Vector2 kRightPageFlipPivot = new Vector2(1f, 0.35f);

        [SerializeField]
        private int _defaultRightPageId = 1;

        public event Action<Direction> onBeforeFlip;
        public event Action<Direction> onAfterFlip;

        [SerializeField]
        private FloatVariable _flipLongDuration;
        [SerializeField]
        private FloatVariable _flipShortDuration;

        [SerializeField]
        private Canvas _rootCanvas;

        [SerializeField]
        private CanvasGroup _leftRootCanvasGroup;
        [SerializeField]
        private CanvasGroup _rightRootCanvasGroup;

        [SerializeField]
        private RectTransform _root;
        [SerializeField]
        private RectTransform _flipRoot;
        [SerializeField]
        private RectTransform _leftRoot;
        [SerializeField]
        private RectTransform _rightRoot;
        [SerializeField]
        private RectTransform _nextLeftRoot;
        [SerializeField]
        private RectTransform _nextRightRoot;

        [SerializeField]
        private TravelBookPage[] _pages;
        [SerializeField]
        [Range(.01f, .4f)]
        private float _flipInitialOffset = .01f;
        [SerializeField]
        private AnimationCurve _flipCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

        private int _rightPageId;
        private int _pageCount;
        private bool _isFlipping;
        private bool _isInited;
        private Direction _flipDirection;
        private int _flipTargetRightPageId;

        private Coroutine _coroutine;

        /// <summary>
        /// Geometry is measured once in Init, in _root's local space. _sb and _st lie half the root
        /// height below and above its position, and _ebr and _ebl are the bottom corners half the
        /// width to the right and left. _r1 is the distance from _sb to _ebr, and _r2 is a page's
        /// diagonal.
        /// </summary>
        private float _r1;
        private float _r2;
        private Vector3 _sb;
        private Vector3 _st;
        private Vector3 _ebl;
        private Vector3 _ebr;

        /// <summary>
        /// Spreads advance by two pages. With 6 pages the right ids are 1, 3 and 5, so flipping
        /// left needs an id above 1 and flipping right needs an id below 5.
        /// </summary>
        public bool canFlipLeft => _rightPageId > kBroadsidePageCount - 1;
        public bool canFlipRight => _rightPageId < _pageCount - kBroadsidePageCount + 1;

        public TravelBookPage leftPage => _pages[_rightPageId - 1];
        public TravelBookPage rightPage => _pages[_rightPageId];

        public TravelBookPage[] pages => _pages;

        protected void Start()
        {
            Init();
        }

        public void Init()
        {
            if (_isInited)
            {
                return;
            }
            _isInited = true;

            _rightPageId = _defaultRightPageId;
            _pageCount = _pages.Length;

            Rect localRect = _root.rect;
            Vector3 worldPos = _root.position;

            // Half width and height are scaled by the canvas scale factor to get world offsets
            // from _root.position. InverseTransformPoint then converts the points back into
            // _root's local space.
            float scale = _rootCanvas.scaleFactor;
            float width2 = localRect.width * scale / 2f;
            float height = localRect.height * scale;
            float height2 = height / 2f;

            _sb = _root.InverseTransformPoint(worldPos + new Vector3(0, -height2));
            _st = _root.InverseTransformPoint(worldPos + new Vector3(0, height2));
            _ebr = _root.InverseTransformPoint(worldPos + new Vector3(width2, -height2));
            _ebl = _root.InverseTransformPoint(worldPos + new Vector3(-width2, -height2));

            // Dividing by the scale gives sizes in local units. For an 800 by 600 root at scale 1,
            // flipR is 400 and flipH is 600, so _r2 is about 721 and _flipRoot becomes 800 by
            // 1400.
            float flipR = width2 / scale;
            float flipH = height / scale;
            _r1 = Vector2.Distance(_sb, _ebr);
            _r2 = Mathf.Sqrt(flipR * flipR + flipH * flipH);

            _flipRoot.sizeDelta = new Vector2(flipR * 2f, flipH + flipR * 2f);

            InitPages();
        }

        private void InitPages()
        {
            for (int i = 0; i < _pageCount; i++)
            {
                TravelBookPage page = _pages[i];
                page.Init(i);
                page.Disable();
            }

            // The open spread is the left page at _rightPageId - 1 and the right page at
            // _rightPageId. With the default of 1, these are pages 0 and 1.
            ResetPage(_rightPageId - 1, _nextLeftRoot);
            ResetPage(_rightPageId, _nextRightRoot);
        }

        private bool IsLeftPage(TravelBookPage page)
        {
            // Even ids are left pages, so page 4 belongs to the spread whose right page id is 5.
            return page.id % 2 == 0;
        }

        public void CompletePageFlipImmediately()
        {
            // Nothing happens unless a flip is running. If one is, the target spread recorded at
            // the start of the flip is applied through OnAfterFlip, and onAfterFlip fires with the
            // recorded direction.
            this.StopCoroutineSafe(ref _coroutine);
            if (_isFlipping)
            {
                _isFlipping = false;
                _rightPageId = _flipTargetRightPageId;
                OnAfterFlip(_rightPageId);
                onAfterFlip.InvokeSafe(_flipDirection);
            }
        }

        public bool IsPageOpen(TravelBookPage page)
        {
            int flipPageId = page.id;
            if (IsLeftPage(page))
            {
                ++flipPageId;
            }
            return _rightPageId == flipPageId;
        }

        public void OpenPage(TravelBookPage page)
        {
            if (_isFlipping)
            {
                return;
            }

            // The page is mapped to its spread's right page id. A higher id flips right and a
            // lower id flips left, both with the short duration, while the open spread does
            // nothing. Calls made during a flip are ignored rather than queued.
            int flipPageId = page.id;
            if (IsLeftPage(page))
            {
                ++flipPageId;
            }

            if (flipPageId > _rightPageId)
            {
                FlipRightPage(flipPageId, Flip.Short);
                return;
            }
            if (flipPageId < _rightPageId)
            {
                FlipLeftPage(flipPageId, Flip.Short);
            }
        }

        public void OpenPageImmediately(TravelBookPage page)
        {
            CompletePageFlipImmediately();

            int pageId = page.id;
            if (IsLeftPage(page))
            {
                ++pageId;
            }

            if (pageId == _rightPageId)
            {
                return;
            }

            Direction direction = pageId > _rightPageId ? Direction.Right : Direction.Left;
            onBeforeFlip.InvokeSafe(direction);

            _rightPageId = pageId;
            OnAfterFlip(pageId);
            // The jump skips the per-page flip callbacks, so the shadows of both pages in the new
            // spread are hidden directly.
            HidePageShadow(_rightPageId);
            HidePageShadow(_rightPageId - 1);

            onAfterFlip.InvokeSafe(direction);
        }

        public bool FlipRightPage()
        {
            return FlipRightPage(_rightPageId + kBroadsidePageCount, Flip.Long);
        }

        public bool FlipLeftPage()
        {
            return FlipLeftPage(_rightPageId - kBroadsidePageCount, Flip.Long);
        }

        public bool FlipRightPage(int nextRightPageId, Flip flip = Flip.Short)
        {
            if (_isFlipping || !canFlipRight)
            {
                return false;
            }

            float duration = flip == Flip.Short ? _flipShortDuration.value : _flipLongDuration.value;
            _coroutine = StartCoroutine(FlipRightPageCoroutine(nextRightPageId, duration));

            return true;
        }

        public bool FlipLeftPage(int nextRightPageId, Flip flip = Flip.Short)
        {
            if (_isFlipping || !canFlipLeft)
            {
                return false;
            }

            float duration = flip == Flip.Short ? _flipShortDuration.value : _flipLongDuration.value;
            _coroutine = StartCoroutine(FlipLeftPageCoroutine(nextRightPageId, duration));

            return true;
        }

        private IEnumerator FlipRightPageCoroutine(int targetRightPageId, float flipDuration)
        {
            _isFlipping = true;
            _flipDirection = Direction.Right;

            onBeforeFlip.InvokeSafe(Direction.Right);

            // xc is the x midway between the bottom corners and xl is half their distance. With
            // corners at x ±400 and y -300, xc = 0, xl = 400 and h = 300.
            float xc = (_ebr.x + _ebl.x) / 2f;
            float xl = (_ebr.x - _ebl.x) / 2f;
            float h = Mathf.Abs(_ebr.y);
            var f = kV3Zero;

            // Each leaf moves two pages, so the gap is halved with integer division. From right id
            // 1 to 7 there are three leaves, each taking the full flipDuration, and an odd gap
            // rounds down.
            int flips = Mathf.Abs(targetRightPageId - _rightPageId) / 2;
            _flipTargetRightPageId = _rightPageId + flips * 2;
            for (int flipIndex = 0; flipIndex < flips; ++flipIndex)
            {
                int nextRightPageId = _rightPageId + 2;
                OnBeforeFlipRight(_rightPageId, nextRightPageId, flipDuration);
                _rightPageId = nextRightPageId;
                // The saved world pose of _leftRoot is reapplied every frame, which keeps it fixed
                // on screen while its parent _flipRoot rotates and moves.
                var leftRootPosition = _leftRoot.position;
                var leftRootRotation = _leftRoot.rotation;
                // Time starts at the fraction _flipInitialOffset of the duration rather than at
                // zero. It advances by unscaled time, so flips also run while Time.timeScale is 0.
                for (float time = flipDuration * _flipInitialOffset; time < flipDuration; time += Time.unscaledDeltaTime)
                {
                    float timeProgress = time / flipDuration;
                    float timeCurveValue = _flipCurve.Evaluate(timeProgress);
                    // The corner x runs from the right bottom corner toward the left one along
                    // _flipCurve, and y follows CalculateFlipTrajectoryY. CalculateCornerPosition
                    // then keeps the point within page reach of the spine.
                    f.x = Mathf.Lerp(_ebr.x, _ebl.x, timeCurveValue);
                    f.y = CalculateFlipTrajectoryY(f.x, xc, xl, h);
                    Vector3 pageCorner = CalculateCornerPosition(f);
                    float t0_t1_angle = Calculate_T0_T1_Angle(pageCorner, _ebr, out Vector3 t1);
                    // Angles of -90 or more are turned by 180 degrees. The fold line is unchanged;
                    // this only picks which of its two directions _flipRoot aligns to before
                    // adding 90.
                    if (t0_t1_angle >= -90f)
                    {
                        t0_t1_angle -= 180f;
                    }
                    _flipRoot.eulerAngles = new Vector3(0f, 0f, t0_t1_angle + 90f);
                    _flipRoot.position = _root.TransformPoint(t1);

                    float dy = t1.y - pageCorner.y;
                    float dx = t1.x - pageCorner.x;
                    float angle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
                    _rightRoot.eulerAngles = new Vector3(0f, 0f, angle);
                    _rightRoot.position = _root.TransformPoint(pageCorner);

                    _leftRoot.SetPositionAndRotation(leftRootPosition, leftRootRotation);

                    yield return null;
                }

                OnAfterFlip(_rightPageId);
            }

            _isFlipping = false;
            onAfterFlip.InvokeSafe(Direction.Right);
        }

        private IEnumerator FlipLeftPageCoroutine(int targetRightPageId, float flipDuration)
        {
            _isFlipping = true;
            _flipDirection = Direction.Left;

            onBeforeFlip.InvokeSafe(Direction.Left);

            float xc = (_ebr.x + _ebl.x) / 2f;
            float xl = (_ebr.x - _ebl.x) / 2f;
            float h = Mathf.Abs(_ebr.y);
            var f = kV3Zero;

            int flips = Mathf.Abs(targetRightPageId - _rightPageId) / 2;
            _flipTargetRightPageId = _rightPageId - flips * 2;
            // Mirrors the right flip: the target is counted downward, _rightRoot is held still,
            // and the corner x is negated so the path is mirrored across x = 0.
            for (int flipIndex = 0; flipIndex < flips; ++flipIndex)
            {
                int nextRightPageId = _rightPageId - 2;
                OnBeforeFlipLeft(_rightPageId, nextRightPageId, flipDuration);
                _rightPageId = nextRightPageId;
                var rightRootPosition = _rightRoot.position;
                var rightRootRotation = _rightRoot.rotation;
                for (float time = flipDuration * _flipInitialOffset; time < flipDuration; time += Time.unscaledDeltaTime)
                {
                    float timeProgress = time / flipDuration;
                    float timeCurveValue = _flipCurve.Evaluate(timeProgress);
                    f.x = -Mathf.Lerp(_ebr.x, _ebl.x, timeCurveValue);
                    f.y = CalculateFlipTrajectoryY(f.x, xc, xl, h);
                    Vector3 pageCorner = CalculateCornerPosition(f);
                    float t0_t1_angle = Calculate_T0_T1_Angle(pageCorner, _ebl, out Vector3 t1);
                    if (t0_t1_angle < 0)
                    {
                        t0_t1_angle += 180f;
                    }
                    _flipRoot.eulerAngles = new Vector3(0f, 0f, t0_t1_angle - 90f);
                    _flipRoot.position = _root.TransformPoint(t1);

                    float dy = t1.y - pageCorner.y;
                    float dx = t1.x - pageCorner.x;
                    float angle = Mathf.Atan2(dy, dx) * Mathf.Rad2Deg;
                    _leftRoot.eulerAngles = new Vector3(0f, 0f, angle - 180f);
                    _leftRoot.position = _root.TransformPoint(pageCorner);

                    _rightRoot.SetPositionAndRotation(rightRootPosition, rightRootRotation);

                    yield return null;
                }

                OnAfterFlip(_rightPageId);
            }

            _isFlipping = false;
            onAfterFlip.InvokeSafe(Direction.Left);
        }

        /// <summary>
        /// A downward parabola that is 0 at x = xc and -h at x = xc ± xl. With xc 0, xl 400 and h
        /// 300, x = 200 gives -300 / 160000 * 40000 = -75.
        /// </summary>
        private float CalculateFlipTrajectoryY(float x, float xc, float xl, float h)
        {
            return -h / (xl * xl) * (x - xc) * (x - xc);
        }

        private void OnBeforeFlipRight(int currentRightPageId, int nextRightPageId, float flipDuration)
        {
            // The turning page goes under _leftRoot, the page that becomes the new left page goes
            // under _rightRoot, and the revealed page goes under _nextRightRoot. Both flip roots
            // start at _nextRightRoot's position inside _flipRoot.
            _flipRoot.pivot = kRightPageFlipPivot;

            _leftRoot.SetParent(_flipRoot);
            _leftRoot.pivot = kV2Zero;
            _leftRoot.eulerAngles = kV3Zero;
            _leftRoot.position = _nextRightRoot.position;
            _leftRoot.SetAsFirstSibling();
            _leftRootCanvasGroup.Show();

            _rightRoot.SetParent(_flipRoot);
            _rightRoot.eulerAngles = kV3Zero;
            _rightRoot.position = _nextRightRoot.position;
            _rightRootCanvasGroup.Show();

            ResetPage(currentRightPageId, _leftRoot);
            ResetPage(nextRightPageId - 1, _rightRoot);
            ResetPage(nextRightPageId, _nextRightRoot);
            _nextLeftRoot.SetAsFirstSibling();

            // Each affected page gets its callback: OverlapOn for the old left page, FlipOut for
            // the turning page, HideShadow for the new left page and OverlapOff for the revealed
            // page.
            OverlapOnPage(currentRightPageId - 1, flipDuration);
            FlipOutPage(currentRightPageId, flipDuration);
            HidePageShadow(nextRightPageId - 1);
            OverlapOffPage(nextRightPageId, flipDuration);
        }

        private void OnBeforeFlipLeft(int currentRightPageId, int nextRightPageId, float flipDuration)
        {
            // Mirror of OnBeforeFlipRight: the old left page goes under _rightRoot, the new right
            // page under _leftRoot and the new left page under _nextLeftRoot, all starting from
            // _nextLeftRoot's position.
            _flipRoot.pivot = kLeftPageFlipPivot;

            _rightRoot.SetParent(_flipRoot);
            _rightRoot.position = _nextLeftRoot.position;
            _rightRoot.eulerAngles = kV3Zero;
            _rightRoot.SetAsFirstSibling();
            _rightRootCanvasGroup.Show();

            _leftRoot.SetParent(_flipRoot);
            _leftRoot.pivot = kV2OneZero;
            _leftRoot.position = _nextLeftRoot.position;
            _leftRoot.eulerAngles = kV3One;
            _leftRootCanvasGroup.Show();

            ResetPage(currentRightPageId - 1, _rightRoot);
            ResetPage(nextRightPageId, _leftRoot);
            ResetPage(nextRightPageId - 1, _nextLeftRoot);
            _nextRightRoot.SetAsFirstSibling();

            OverlapOffPage(nextRightPageId - 1, flipDuration);
            FlipInPage(nextRightPageId, flipDuration);
            FlipOutPage(currentRightPageId - 1, flipDuration);
            OverlapOnPage(currentRightPageId, flipDuration);
        }

        private void OnAfterFlip(int rightPageId)
        {
            // Every page is disabled, and only the new spread's two pages are re-enabled through
            // ResetPage. This hides pages still under the flip roots from the last leaf.
            _leftRootCanvasGroup.Hide();
            _rightRootCanvasGroup.Hide();

            for (int i = 0; i < _pageCount; ++i)
            {
                TravelBookPage page = _pages[i];
                page.Disable();
            }

            ResetPage(rightPageId - 1, _nextLeftRoot);
            ResetPage(rightPageId, _nextRightRoot);
        }

        private float Calculate_T0_T1_Angle(Vector3 pageCorner, Vector3 bookCorner, out Vector3 t1)
        {
            // t0 is the midpoint between the page corner and the book corner, and the fold is the
            // line through t0 perpendicular to that segment. Solving for y = _sb.y gives x = t0.x
            // - dy² / dx, which dy * tan(angle) computes, so t1 is where the fold meets the bottom
            // edge. The result is the fold direction from t0 to t1 in degrees.
            Vector3 t0 = (pageCorner + bookCorner) / 2f;
            float dy = bookCorner.y - t0.y;
            float dx = bookCorner.x - t0.x;
            float angle = Mathf.Atan2(dy, dx);
            float t1x = t0.x - dy * Mathf.Tan(angle);
            t1x = Normalize_T1_X(t1x, bookCorner, _sb);
            t1 = new Vector3(t1x, _sb.y);

            float dy2 = t1.y - t0.y;
            dx = t1.x - t0.x;
            return Mathf.Atan2(dy2, dx) * Mathf.Rad2Deg;
        }

        private float Normalize_T1_X(float t1, Vector3 c, Vector3 sb)
        {
            // Keeps t1 from crossing the spine. When the book corner lies on one side of _sb.x and
            // t1 has passed to the other side, t1 is pinned to _sb.x.
            if (t1 > sb.x && sb.x > c.x)
            {
                return sb.x;
            }
            if (t1 < sb.x && sb.x < c.x)
            {
                return sb.x;
            }
            return t1;
        }

        private Vector3 CalculateCornerPosition(Vector3 f)
        {
            // The corner is held within two circles. A point farther than _r1 from _sb is pulled
            // onto that circle along the same direction. If the result is then farther than _r2
            // from _st, it is pulled onto that circle instead.
            float fd = f.x - _sb.x;
            float fa = Mathf.Atan2(f.y - _sb.y, fd);
            float x = _r1 * Mathf.Cos(fa);
            float y = _r1 * Mathf.Sin(fa);
            Vector3 e = new Vector3(x, y) + _sb;
            if (Vector2.Distance(f, _sb) < _r1)
            {
                e = f;
            }

            float sed = e.y - _st.y;
            float set = e.x - _st.x;
            float setAngle = Mathf.Atan2(sed, set);
            float setx = _r2 * Mathf.Cos(setAngle);
            float sety = _r2 * Mathf.Sin(setAngle);
            Vector3 st = new Vector3(setx, sety) + _st;

            if (Vector2.Distance(e, _st) > _r2)
            {
                e = st;
            }
            return e;
        }

        private bool IsInRange(int id)
        {
            return id >= 0 && id < _pageCount;
        }

        private void ResetPage(int id, RectTransform parent)
        {
            // Out-of-range ids are ignored, so the spreads at either end of the book and a missing
            // last right page need no special case.
            if (!IsInRange(id))
            {
                return;
            }

            TravelBookPage page = _pages[id];
            RectTransform rectTransform = page.rectTransform;
            rectTransform.SetParent(parent, true);
            rectTransform.anchoredPosition = kV2Zero;
            rectTransform.localEulerAngles = kV3Zero;
            rectTransform.localScale = kV3One;
            page.Enable();
        }

        private void FlipInPage(int id, float duration)
        {
            if (IsInRange(id))
            {
                _pages[id].OnFlipIn(duration);
            }
        }

        private void FlipOutPage(int id, float duration)
        {
            if (IsInRange(id))
            {
                _pages[id].OnFlipOut(duration);
            }
        }

        private void OverlapOnPage(int id, float duration)
        {
            if (IsInRange(id))
            {
                _pages[id].OnOverlapOn(duration);
            }
        }

        private void OverlapOffPage(int id, float duration)
        {
            if (IsInRange(id))
            {
                _pages[id].OnOverlapOff(duration);
            }
        }

        private void HidePageShadow(int id)
        {
            if (IsInRange(id))
            {
                _pages[id].HideShadow();
            }
        }
    }
}
