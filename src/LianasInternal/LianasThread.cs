/*
 * Simulates one hanging liana drawn by a SplineLineRenderer. In Dynamic mode, Update positions a
 * set of generated points between the begin and end transforms every frame. Once a collectable
 * taker enters the trigger, begin's x follows the taker and the thread bends and tenses. When the
 * begin-to-end distance passes the tension range maximum, the liana switches to Animated: a
 * pre-rigged chain is tweened back to rest while the tear animation, leaves and sound play. Init
 * must run first, because Refresh and the tear transition read the preset.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using DG.Tweening;

using SC.Math;
using SC.Math.Extensions;
using DALRITRO.Utilities;

namespace LianasInternal
{
    public class LianasThread : MonoBehaviour
    {
        #region Constants

        private const float HALF_PI = Mathf.PI * 0.5f;

        private static readonly Vector3 kForward = Vector3.forward;

        private static readonly int kDefaultStateHash = Animator.StringToHash("Idle");
        private static readonly int kTearTriggerHash = Animator.StringToHash("Tear");
        /// <summary>
        /// Output range for the tension mapping: 0 at the range minimum and 1 at the tear length.
        /// </summary>
        private static readonly FloatRange kTensionFactorRange = new FloatRange(0.0f, 1.0f);
        /// <summary>
        /// Rest rotation that the animated chain tweens back to after a tear.
        /// </summary>
        private static readonly Quaternion kSwingNormalRotation = Quaternion.identity;

        #endregion

        private enum Mode
        {
            Animated = 0,
            Dynamic = 1,
        }

        #region Inspector fields

        [SerializeField] private SplineLineRenderer _spline;
        [SerializeField] private BoxCollider2D _trigger;
        [SerializeField] private ParticleSystem _leaves;

        [Header("Audio")]

        [SerializeField] private BaseAudioClipPlayer _tearAudio;
        [SerializeField] private BaseAudioClipPlayer _stretchAudio;

        [Header("Dynamic")]

        [SerializeField] private Transform _begin;
        [SerializeField] private Transform _end;
        /// <summary>
        /// Exponent applied to the tension factor. Values above 1 keep it lower for longer, so the
        /// liana stays slack until it is close to tearing.
        /// </summary>
        [SerializeField] [Range(1.0f, 16.0f)] private float _tensionPower = 1f;
        /// <summary>
        /// Overwritten on every Dynamic update, so a value set in the inspector has no lasting
        /// effect.
        /// </summary>
        [SerializeField] [NormalizedRange] private float _tensionFactor = default;
        /// <summary>
        /// Exponent that shapes the sine bend of each point in UpdatePoints.
        /// </summary>
        [SerializeField] [Range(1.0f, 16.0f)] private float _curvePower = 1f;
        /// <summary>
        /// Fraction of the height, from begin.y to end.y, at which the attached taker sits. It is
        /// recomputed while attached and reset to 0 by Clear.
        /// </summary>
        [SerializeField] [NormalizedRange] private float _anchorIndexFactor = default;
        /// <summary>
        /// Number of generated spline points. OnValidate keeps it at least 1, and Awake reads it
        /// only once, so later changes do not resize the list.
        /// </summary>
        [SerializeField] private int _innerPointsCount = 8;

        [Header("Animated")]

        [SerializeField] private Animator _animator;
        [SerializeField] private Transform _animatedRoot;

        private Transform _transform;
        private Transform _attachment;
        private Transform _leavesTransform;

        private LianasPreset _preset;
        private LineRenderer _renderer;

        /// <summary>
        /// Holds this default until Init replaces it with the preset's range.
        /// </summary>
        private FloatRange _tensionLengthRange = new FloatRange(2.0f, 2.5f);

        private List<Transform> _animatedPoints;
        private List<Transform> _dynamicPoints;

        private Action _onTrigger;
        /// <summary>
        /// Begin's local position as captured in Awake; Clear restores it.
        /// </summary>
        private Vector2 _origBeginPosition;
        /// <summary>
        /// Horizontal shift applied to the grip point. Randomize sets it from the preset, and a
        /// trigger hit overwrites x with the measured gap to the taker.
        /// </summary>
        private Vector2 _attachmentOffset;
        /// <summary>
        /// Trigger x offset as captured in Awake. Randomize adds the attachment offset to this
        /// fixed base, so repeated refreshes do not accumulate.
        /// </summary>
        private float _origTriggerOffset;
        /// <summary>
        /// Local y as captured in Awake; it is the base for each random height.
        /// </summary>
        private float _origHeight;

        private Tween _swingTween;
        /// <summary>
        /// The setter does not run for this initial value, so the Dynamic spline points come from
        /// InitDynamicPoints instead.
        /// </summary>
        private Mode _mode = Mode.Dynamic;

        #endregion

        private Mode mode
        {
            get
            {
                return _mode;
            }
            // Every assignment runs the transition's side effects, whatever the previous value
            // was.
            set
            {
                _mode = value;
                switch (_mode)
                {
                    case Mode.Animated:
                        Vector2 end = _end.position;
                        Vector2 begin = _begin.position;
                        
                        // While attached, begin's x is replaced by the attached transform's x,
                        // without the attachment offset, before the direction is taken.
                        if (_attachment)
                        {
                            begin.x = _attachment.position.x;
                        }

                        Vector2 diff = end - begin;
                        // Builds a rotation whose up axis points from begin to end. The animated
                        // chain starts aligned with the stretched thread and then swings back to
                        // kSwingNormalRotation.
                        Quaternion endRotation = Quaternion.LookRotation(kForward, diff);
                        _animatedRoot.rotation = endRotation;

                        EaseCurve ease = _preset.lianaSwingEase;
                        float duration = _preset.lianaSwingDuration.Random();
                        _swingTween = _animatedRoot.DORotateQuaternion(kSwingNormalRotation, duration).SetEase(ease);

                        // ShootLeaves reads _attachment, so it has to run before the reference is
                        // cleared below.
                        ShootLeaves(endRotation);

                        _animator.SetTrigger(kTearTriggerHash);
                        _spline.SetPoints(_animatedPoints);

                        _tearAudio.Play();
                        // Detaching here means that when Dynamic resumes, begin no longer follows
                        // the taker.
                        _attachment = null;
                        break;

                    case Mode.Dynamic:
                        // Resets the animator to Idle and hands the generated points back to the
                        // spline.
                        _animator.PlayDefaults(kDefaultStateHash);
                        _spline.SetPoints(_dynamicPoints);
                        break;
                }
            }
        }

        #region Behaviour lifecycle

        private void Awake()
        {
            _transform = transform;
            _leavesTransform = _leaves.transform;

            // These cached originals let Clear and Randomize restore or offset from fixed bases
            // instead of compounding changes.
            _origBeginPosition = _begin.localPosition;

            _renderer = _spline.lineRenderer;
            _origHeight = _transform.localPosition.y;
            _origTriggerOffset = _trigger.offset.x;

            InitAnimatedPoints();
            InitDynamicPoints();
        }

        private void OnValidate()
        {
            _innerPointsCount = Mathf.Max(_innerPointsCount, 1);
        }

        private void Update()
        {
            UpdatePoints();
        }

        #endregion

        #region Trigger2D

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Only collectable takers can grab the liana. The trigger is disabled on the first
            // grab, so the liana attaches once until Refresh re-arms it.
            if (other.CompareTag(CompareTagConsts.kCollectableTaker))
            {
                BaseCollectableTaker taker = other.GetComponent<BaseCollectableTaker>();
                if (null != taker)
                {
                    _trigger.enabled = false;

                    _attachment = taker.transform;
                    // Records this liana's horizontal gap to the taker, so begin keeps that gap
                    // while following. This overwrites the x set by Randomize.
                    _attachmentOffset.x = _transform.position.x - _attachment.position.x;

                    _stretchAudio.Play();
                    _onTrigger.InvokeSafe();
                }
            }
        }

        #endregion

        /// <summary>
        /// Call this before Refresh: Randomize and the Animated transition both read _preset.
        /// </summary>
        public void Init(LianasPreset preset, Action onTrigger)
        {
            _preset = preset;
            _onTrigger = onTrigger;

            _tensionLengthRange = _preset.lianaTensionLengthRange;
        }

        /// <summary>
        /// Re-arms the trigger, returns to Dynamic, and re-rolls the color, sorting order, height
        /// and attachment offset.
        /// </summary>
        public void Refresh()
        {
            _trigger.enabled = true;
            mode = Mode.Dynamic;

            Randomize();
        }

        /// <summary>
        /// Detaches the liana and undoes the dynamic state. It does not change the mode or
        /// re-enable the trigger; Refresh does that.
        /// </summary>
        public void Clear()
        {
            _attachment = null;
            _anchorIndexFactor = 0.0f;

            _begin.localPosition = _origBeginPosition;

            _swingTween.KillSafe();
        }

        /// <summary>
        /// Captures the animated root's direct children, in order, as the spline points for
        /// Animated mode.
        /// </summary>
        private void InitAnimatedPoints()
        {
            int childrenCount = _animatedRoot.childCount;
            _animatedPoints = new List<Transform>(childrenCount);

            for (int i = 0; i < childrenCount; ++i)
            {
                Transform child = _animatedRoot.GetChild(i);
                _animatedPoints.Add(child);
            }
        }

        /// <summary>
        /// Creates empty GameObjects under the spline's points root; UpdatePoints sets their
        /// positions every frame.
        /// </summary>
        private void InitDynamicPoints()
        {
            _dynamicPoints = new List<Transform>(_innerPointsCount);
            Transform root = _spline.pointsRoot;

            for (int i = 0; i < _innerPointsCount; ++i)
            {
                CreatePoint(root);
            }

            _spline.SetPoints(_dynamicPoints);
        }

        private void CreatePoint(Transform root)
        {
            GameObject go = new GameObject();
            Transform t = go.transform;
            t.SetParent(root);
            _dynamicPoints.Add(t);
        }

        private void UpdatePoints()
        {
            if (_dynamicPoints.IsNullOrEmpty())
            {
                return;
            }

            if (_mode == Mode.Dynamic)
            {
                Vector2 begin = _begin.position;
                Vector2 end = _end.position;
                Vector2 point = default;

                if (_attachment)
                {
                    Vector2 attachmentPosition = _attachment.position;
                    attachmentPosition += _attachmentOffset;

                    begin.x = attachmentPosition.x;

                    // Gives the grip's height between begin and end, clamped to 0..1. For example,
                    // begin.y 0, end.y 4 and an attachment y of 1 give 0.25.
                    _anchorIndexFactor = Mathf.InverseLerp(begin.y, end.y, attachmentPosition.y);
                }

                // The distance uses begin with the attached x, so dragging the taker sideways
                // stretches the thread. Past the range maximum the liana tears, and this frame
                // places no points.
                float distance = Vector2.Distance(begin, end);
                if (distance > _tensionLengthRange.max)
                {
                    mode = Mode.Animated;
                    return;
                }


                // Maps the distance from the tension range onto 0..1 and raises the result to
                // _tensionPower. With a range of 2.5–2.7 and a power of 2, a distance of 2.6 gives
                // 0.5² = 0.25.
                _tensionFactor = Mathf.Pow(MathExt.LerpClamp(distance, _tensionLengthRange,
                    kTensionFactorRange), _tensionPower);

                int pointsCount = _dynamicPoints.Count;
                // Fractional index in the points list at which the grip lies.
                float anchorIndex = (pointsCount - 1) * _anchorIndexFactor;
                for (int i = 0; i < pointsCount; ++i)
                {
                    Transform t = _dynamicPoints[i];

                    // Normalized position of the point from begin (0) to end (1); a single point
                    // sits at the middle.
                    float n = pointsCount > 1 ?
                        (float)i / (pointsCount - 1) : 0.5f;

                    // Sine-based bend for this point, shaped by _curvePower. With an anchor factor
                    // of 0 and a power of 1 it reduces to sin(n·π/2), which is 0 at begin and 1 at
                    // end.
                    float tensionPoint = 1.0f - Mathf.Pow(1.0f - Mathf.Sin(
                            (n - _anchorIndexFactor) * (1.0f - _anchorIndexFactor) * HALF_PI),
                        _curvePower);

                    // Stays 0 up to the anchor index, then rises linearly to 1 at the last point.
                    // When the anchor is at the last index it is 1 everywhere, so only the final
                    // point passes the check below and the others get a factor of 0.
                    float attachmentPoint = anchorIndex < pointsCount - 1 ?
                        MathExt.LerpClamp(i, anchorIndex, pointsCount - 1, 0.0f, 1.0f) : 1.0f;

                    // Blends the sine bend toward the straight ramp as tension rises: a slack
                    // liana follows the curve and a fully tensed one straightens.
                    float factor = n >= attachmentPoint ? Mathf.Lerp(tensionPoint,
                        attachmentPoint, _tensionFactor) : 0.0f;

                    // Only x bends; y is spread evenly from begin to end.
                    point.x = Mathf.Lerp(begin.x, end.x, factor);
                    point.y = Mathf.Lerp(begin.y, end.y, n);
                    t.position = point;
                }
            }
        }

        /// <summary>
        /// Places the leaf burst at the grip point (attachment plus offset), aligned with the
        /// stretched thread, then plays it.
        /// </summary>
        private void ShootLeaves(Quaternion rotation)
        {
            Vector2 attachmentPosition = _attachment.position;
            attachmentPosition += _attachmentOffset;

            _leavesTransform.SetPositionAndRotation(attachmentPosition, rotation);
            _leaves.Play();
        }

        private void Randomize()
        {
            Color color = _preset.lianaColor;
            // Alpha is randomized separately from the gradient color, and the same color is
            // applied to both ends of the line.
            color.a = UnityEngine.Random.value;
            _renderer.startColor = color;
            _renderer.endColor = color;

            _renderer.sortingOrder = _preset.lianaOrder;
            
            float heightRandom = _preset.lianaHeightRange.Random();
            _transform.ReplaceLocalY(_origHeight + heightRandom);

            _attachmentOffset = _preset.lianaAttachmentOffset;

            Vector2 triggerOffset = _trigger.offset;
            // Shifts the trigger from its Awake offset by the new attachment x, so repeated calls
            // do not accumulate.
            triggerOffset.x = _origTriggerOffset + _attachmentOffset.x;
            _trigger.offset = triggerOffset;
        }

        /// <summary>
        /// Inspector button (BitStrap) that runs the opposite mode's transition.
        /// </summary>
        [BitStrap.Button]
        private void ToggleTearing()
        {
            switch (_mode)
            {
                case Mode.Animated:
                    mode = Mode.Dynamic;
                    break;

                case Mode.Dynamic:
                    mode = Mode.Animated;
                    break;
            }
        }
    }
}
