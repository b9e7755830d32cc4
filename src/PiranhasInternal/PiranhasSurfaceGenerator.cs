/*
 * Builds a path segment from a top predefined segment, a generated middle and a bottom predefined
 * segment, appended to the RingBezierPath in that order. The middle runs from the end of the top
 * segment to _requiredHeight along a slope of _angle degrees. When the slope alone would be
 * narrower than _minOffset, a level run is added before it. Generate stores the middle's width in
 * _lastOffset, so length and bottomOffset reflect the most recent Apply.
 */
using UnityEngine;

using SC.Math;
using SC.Math.Curves;

namespace PiranhasInternal
{
    [CreateAssetMenu(menuName = "ScriptableObjects/SegmentGenerators/Piranhas", fileName = "PiranhasSurfaceGenerator")]
    public class PiranhasSurfaceGenerator : BaseAppliableSegmentGenerator
    {
        #region Consts

        private const float kDefaultAngle = 15.0f;
        private const float kDefaultMinOffset = 1.0f;
        private const float kDefaultHeight = 0.5f;

        #endregion

        [SerializeField] private float _angle = kDefaultAngle;
        [SerializeField] private float _minOffset = kDefaultMinOffset;
        [SerializeField] private float _requiredHeight = kDefaultHeight;

        [SerializeField] private PredefinedSegmentGenerator _topSegment;
        [SerializeField] private PredefinedSegmentGenerator _bottomSegment;

        private float _lastOffset;

        #region BaseAppliableSegmentGenerator implementation

        public override float length
        {
            get
            {
                return bottomOffset + _bottomSegment.length;
            }
        }

        public override Vector2 begin
        {
            get
            {
                return _topSegment.begin;
            }
        }

        public float bottomOffset
        {
            get
            {
                return _lastOffset + _topSegment.length;
            }
        }

        public override void Apply(RingBezierPath path)
        {
            _topSegment.Apply(path);
            Generate(path);
            _bottomSegment.Apply(path);
        }

        public override void Apply(RingBezierPath path, Vector2 point)
        {
            _topSegment.Apply(path, point);
            Generate(path);
            _bottomSegment.Apply(path);
        }

        #endregion

        private void Generate(RingBezierPath path)
        {
            BezierCurve previousCurve = path.curves.back;
            Vector2 lastPoint = previousCurve.p2;

            // Horizontal run needed to change height at the given angle. For example, going from y
            // 0 to 0.5 at 15° gives 0.5 / 0.268 ≈ 1.87.
            float requiredOffsetForAngle = Mathf.Abs((_requiredHeight - lastPoint.y) /
                Mathf.Tan(_angle * Mathf.Deg2Rad));

            _lastOffset = Mathf.Max(requiredOffsetForAngle, _minOffset);
            // When the minimum width wins, a segment whose end points stay at lastPoint's height
            // pads out the difference before the slope. For example, a run of 0.6 with a minimum
            // of 1 adds a 0.4 level piece.
            if (_lastOffset > requiredOffsetForAngle)
            {
                float heightOffset = _lastOffset - requiredOffsetForAngle;
                Vector2 anchor = lastPoint;
                anchor.x += heightOffset;

                BezierCurve heightCurve = new BezierCurve(previousCurve, 0.0f, anchor);
                path.curves.PushBack(heightCurve);

                previousCurve = heightCurve;
            }

            Vector2 endPoint = lastPoint;
            // The slope ends _lastOffset to the right of lastPoint, so the level piece and the
            // slope together span exactly _lastOffset.
            endPoint.x += _lastOffset;
            endPoint.y = _requiredHeight;

            BezierCurve endCurve = new BezierCurve(previousCurve, 0.0f, endPoint);
            path.curves.PushBack(endCurve);
        }
    }
}
