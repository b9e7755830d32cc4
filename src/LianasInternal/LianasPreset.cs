/*
 * Holds the tuning for the lianas obstacle. Inspector values live in private serialized fields,
 * and CopySerialized copies them into public non-serialized fields that runtime code reads. Three
 * values are drawn fresh on every read instead: lianaColor samples the gradient,
 * lianaAttachmentOffset picks a random point in an ellipse, and lianaOrder picks one of two
 * sorting orders. The gradient and the attachment offset have no public copies and are reached
 * only through those properties.
 */
using System;

using UnityEngine;

using SC.Math;

namespace LianasInternal
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Obstacles/LianasPreset", fileName = "LianasPreset")]
    public class LianasPreset : BasePreset
    {
        /// <summary>
        /// A full turn in radians, used as the range of the random angle in lianaAttachmentOffset.
        /// </summary>
        public const float TWO_PI = Mathf.PI * 2.0f;

        #region Inspector fields

        [Header("Lianas")]
        [SerializeField] private LianasThread _lianaPrefab;
        /// <summary>
        /// LianasThread reads this as its tension range. Between min and max the thread's tension
        /// rises from 0 to 1, and past max the liana tears.
        /// </summary>
        [SerializeField] private FloatRange _lianaTensionLengthRange = new FloatRange(2.5f, 2.7f);
        /// <summary>
        /// Random amount added to each thread's original local height on every Refresh.
        /// </summary>
        [SerializeField] private FloatRange _lianaHeightRange = new FloatRange(-0.1f, 0.1f);
        [SerializeField] private Gradient _lianaColors;
        /// <summary>
        /// Semi-axes of the ellipse sampled by lianaAttachmentOffset: x is horizontal and y is
        /// vertical.
        /// </summary>
        [SerializeField] private Vector2 _lianaAttachmentRadii = new Vector2(0.2f, 0.05f);
        [SerializeField] private Vector2 _lianaAttachmentOffset = new Vector2(-0.1f, 0.0f);
        /// <summary>
        /// Duration in seconds of the swing-back tween after a tear, drawn at random for each tear.
        /// </summary>
        [SerializeField] private FloatRange _lianaSwingDuration = new FloatRange(1.0f, 1.5f);
        [SerializeField] private EaseCurve _lianaSwingEase = EaseCurve.Default;
        /// <summary>
        /// Used as two separate values, not as an interval: lianaOrder returns either min or max,
        /// so the defaults give a sorting order of 60 or -5.
        /// </summary>
        [SerializeField] private IntRange _lianaOrderRange = new IntRange(60, -5);

        [Header("PullUp")]
        [SerializeField] private float _pullHeight = -0.75f;
        [SerializeField] private float _pullDelay = 0.5f;
        [SerializeField] private float _pullDuration = 4.0f;
        [SerializeField] private Vector2 _pullAttachmentOffset = new Vector2(-0.08f, 0.04f);
        [SerializeField] private float _pullViscosityLinearDrag = 0.0f;
        [SerializeField] private float _pullViscosityAngularDrag = 1.0f;
        [SerializeField] private AnimationCurve _pullXCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        [SerializeField] private AnimationCurve _pullYCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        [SerializeField] private AnimationCurve _pullLianasCurve = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
        [SerializeField] private float _pullLianasHeightFactor = 0.5f;

        [Header("VehicleStuck")]
        [SerializeField] private float _boostedDurationFactor = 2.0f;
        [SerializeField] private float _slowDownDuration = 1.0f;
        [SerializeField] private float _speedUpDuration = 1.0f;
        [SerializeField] private float _jumpDownDuration = 1.0f;
        [SerializeField] private float _failDelay = 0.5f;

        [Header("Camera")]
        [SerializeField] private Vector2 _cameraFollowerInfluence = new Vector2(4.0f, 0.0f);
        [SerializeField] private float _cameraFollowerInDuration = 0.5f;
        [SerializeField] private float _cameraFollowerOutDuration = 0.5f;

        #endregion

        public bool isDebugNotFatal = true;

        /// <summary>
        /// Runtime copies filled by CopySerialized. NonSerialized keeps them out of the asset, so
        /// they hold defaults until the copy runs and changes made to them are not saved.
        /// </summary>
        [NonSerialized] public LianasThread lianaPrefab;
        [NonSerialized] public FloatRange lianaTensionLengthRange;
        [NonSerialized] public FloatRange lianaHeightRange;
        [NonSerialized] public Vector2 lianaAttachmentRadii;
        [NonSerialized] public FloatRange lianaSwingDuration;
        [NonSerialized] public EaseCurve lianaSwingEase;
        [NonSerialized] public IntRange lianaOrderRange;
        [NonSerialized] public float pullHeight;
        [NonSerialized] public float pullDelay;
        [NonSerialized] public float pullDuration;
        [NonSerialized] public Vector2 pullAttachmentOffset;
        [NonSerialized] public float pullViscosityLinearDrag;
        [NonSerialized] public float pullViscosityAngularDrag;
        [NonSerialized] public AnimationCurve pullXCurve;
        [NonSerialized] public AnimationCurve pullYCurve;
        [NonSerialized] public AnimationCurve pullLianasCurve;
        [NonSerialized] public float pullLianasHeightFactor;
        [NonSerialized] public float boostedDurationFactor;
        [NonSerialized] public float slowDownDuration;
        [NonSerialized] public float speedUpDuration;
        [NonSerialized] public float jumpDownDuration;
        [NonSerialized] public float failDelay;
        [NonSerialized] public Vector2 cameraFollowerInfluence;
        [NonSerialized] public float cameraFollowerInDuration;
        [NonSerialized] public float cameraFollowerOutDuration;

        /// <summary>
        /// Returns a new color on each read by evaluating the gradient at a uniformly random
        /// position in [0, 1].
        /// </summary>
        public Color lianaColor
        {
            get
            {
                return _lianaColors.Evaluate(UnityEngine.Random.value);
            }
        }

        public Vector2 lianaAttachmentOffset
        {
            get
            {
                Vector2 result;
                // Taking the square root of a uniform value spreads the points evenly over the
                // ellipse's area instead of bunching them at the center. For example, a draw of
                // 0.25 scales the radii by 0.5.
                float sqrCenterDist = Mathf.Sqrt(UnityEngine.Random.value);
                float evenCenterX = _lianaAttachmentRadii.x * sqrCenterDist;
                float evenCenterY = _lianaAttachmentRadii.y * sqrCenterDist;
                float u = UnityEngine.Random.Range(0.0f, TWO_PI);
                // The ellipse is shifted right by its x radius, so x spans 0 to 2·radius.x before
                // the fixed offset. With the defaults (0.2, 0.05) and offset (-0.1, 0), x falls in
                // [-0.1, 0.3] and y in [-0.05, 0.05].
                result.x = evenCenterX * Mathf.Cos(u) + _lianaAttachmentRadii.x;
                result.y = evenCenterY * Mathf.Sin(u);
                result += _lianaAttachmentOffset;
                return result;
            }
        }

        public int lianaOrder
        {
            get
            {
                // Always returns one of the two ends, never a value between them.
                return DALRITRO.Utilities.RandomUtility.trueOrFalse ? _lianaOrderRange.min : _lianaOrderRange.max;
            }
        }

        #region BasePreset implementation

        protected override void OnValidate()
        {
            base.OnValidate();
        }

        /// <summary>
        /// Copies every serialized field into its runtime counterpart and reports success. A new
        /// inspector field needs a matching line here, or its public copy stays at its default. The
        /// AnimationCurve fields copy the reference, so the runtime curves and the asset's curves
        /// are the same objects.
        /// </summary>
        protected override bool CopySerialized()
        {
            lianaPrefab = _lianaPrefab;
            lianaTensionLengthRange = _lianaTensionLengthRange;
            lianaHeightRange = _lianaHeightRange;
            lianaAttachmentRadii = _lianaAttachmentRadii;
            lianaSwingDuration = _lianaSwingDuration;
            lianaSwingEase = _lianaSwingEase;
            lianaOrderRange = _lianaOrderRange;
            pullHeight = _pullHeight;
            pullDelay = _pullDelay;
            pullDuration = _pullDuration;
            pullAttachmentOffset = _pullAttachmentOffset;
            pullViscosityLinearDrag = _pullViscosityLinearDrag;
            pullViscosityAngularDrag = _pullViscosityAngularDrag;
            pullXCurve = _pullXCurve;
            pullYCurve = _pullYCurve;
            pullLianasCurve = _pullLianasCurve;
            pullLianasHeightFactor = _pullLianasHeightFactor;
            boostedDurationFactor = _boostedDurationFactor;
            slowDownDuration = _slowDownDuration;
            speedUpDuration = _speedUpDuration;
            jumpDownDuration = _jumpDownDuration;
            failDelay = _failDelay;
            cameraFollowerInfluence = _cameraFollowerInfluence;
            cameraFollowerInDuration = _cameraFollowerInDuration;
            cameraFollowerOutDuration = _cameraFollowerOutDuration;
            return true;
        }

        #endregion
    }
}
