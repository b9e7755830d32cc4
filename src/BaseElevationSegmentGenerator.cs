/*
 * Builds a path one curve per call from a weighted list of regions, each setting slope angles,
 * amplitude steps and elevation bounds. Next first picks the region, then takes the start point
 * from the last curve's end, or from _startMoment and a fresh elevation when the path is empty.
 * _integrity then tells whether the path changed since this generator's last push; if it did, the
 * seam fix shifts the new curve right and bridges the gap with two curves. Subclasses supply the
 * curve shape (NextCurve) and elevation stepping (NextElevation) and share the elevation state
 * kept here.
 */
using DALRITRO.Collections;
using DALRITRO.Utilities;
using System;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Non-generic base that lets code refer to any elevation generator without naming its region type.
/// </summary>
public abstract class BaseElevationSegmentGenerator : BaseProceduralSegmentGenerator
{

}

/// <summary>
/// R is the region type; the new() constraint lets InitRegions create a default region.
/// </summary>
public abstract class BaseElevationSegmentGenerator<R> : BaseElevationSegmentGenerator where R : BaseElevationSegmentGenerator<R>.BaseRegion, new()
{
    [Serializable]
    public class BaseRegion : IProbable
    {
        [SerializeField, TextArea(2, 3), FormerlySerializedAs("_description")]
        private string m_description;

        [Range(0, 1)] public float _probability = 1;
        /// <summary>
        /// Drawn each time this region is picked, then counted down once per later Next call; a
        /// draw of 2 keeps the region for the picking call and two more.
        /// </summary>
        [Tooltip("0 means no limit")] public IntRange repeatTimes = new IntRange(0, 0);
        [MinMaxRange(0, 89.999f)] public FloatRange upSlopeRange = new FloatRange(07, 12);
        [MinMaxRange(0, 89.999f)] public FloatRange downSlopeRange = new FloatRange(15, 20);
        public FloatRange ampRange = new FloatRange(0.2f, 0.4f);
        public IntRange elevationRange = new IntRange(1, 2);
        public float minStep = 0.1f;

        /// <summary>
        /// Symmetric bounds from the largest elevation, used to clamp the target elevation;
        /// elevationRange (1, 2) gives (-2, 2).
        /// </summary>
        public IntRange absElevationRange { get { int value = elevationRange.max; return new IntRange(-value, value); } }


        public float probability { get { return _probability; } set { _probability = value; } }
    }


    [SerializeField] protected FloatRange _heightRange = new FloatRange(-1, 1);
    [SerializeField] protected bool _isHeightLimited = true;

    protected int _repeatsLeft;
    /// <summary>
    /// -1 means no region has been picked yet, so UpdateRegion uses a plain probability pick.
    /// </summary>
    protected int _lastRegionId = -1;
    protected int _currentElevation;
    protected int _targetElevation = 1;
    /// <summary>
    /// Either 1 or -1 in the shown code; it flips each time the target elevation is reached.
    /// </summary>
    protected int _slopeDir = 1;
    protected float _slope;
    protected float _amp;
    /// <summary>
    /// Amplitude before the latest NextElevation; the seam fix measures the path's real end height
    /// against it.
    /// </summary>
    protected float _prevAmp;
    protected Integrity _integrity;
    protected R _region;


    protected abstract R[] regions { get; set; }


    protected abstract BezierCurve NextCurve(Vector2 p0);
    protected abstract void NextElevation();

    protected virtual void InitRegions()
    {
        // Guarantees at least one region, so probability picks and indexing in UpdateRegion have
        // something to return.
        if (regions.IsNullOrEmpty())
        {
            regions = new R[] { new R() };
        }
    }

    protected virtual void OnEnable()
    {
        ValidateFields();
        InitRegions();
        // Clamps the starting amplitude into the height range when heights are limited.
        InitGenerator();
    }

    protected override void OnValidate()
    {
        base.OnValidate();
        ValidateFields();

        if (_region != null)
        {
            // After an inspector edit, re-clamps the target into the current region and puts the
            // current elevation one slope step behind it; target 3, _slopeDir 1 and elevationRange
            // (1, 2) give target 2 and current 1.
            _targetElevation = RangeExt.Clamp(_region.absElevationRange, _targetElevation);
            _currentElevation = _targetElevation - _slopeDir;
        }
    }

    protected virtual void ValidateFields()
    {
        for (int i = 0; i < regions.Length; i++)
        {
            var r = regions[i];
            r.minStep = Mathf.Max(0, r.minStep);

            var elevRange = r.elevationRange;
            // Minimum becomes at least 1 and maximum at least the minimum, so (0, -3) becomes (1,
            // 1).
            elevRange.min = Mathf.Max(elevRange.min, 1);
            elevRange.max = Mathf.Max(elevRange.min, elevRange.max);
            r.elevationRange = elevRange;
        }
    }

    protected virtual void InitGenerator()
    {
        if (_isHeightLimited)
        {
            _amp = RangeExt.Clamp(_heightRange, _amp);
        }
    }

    public override BezierCurve Next(RingBezierPath path)
    {
        UpdateRegion();

        var curves = path.curves;

        Vector2 p0;
        if (curves.isEmpty)
        {
            // On an empty path NextElevation runs first so _amp holds a drawn height for the start
            // point.
            NextElevation();
            p0 = new Vector2(_startMoment, _amp);
        }
        else
        {
            p0 = curves.back.p2;
        }

        // Compares the path's last curve and count with the snapshot from the previous call; any
        // curve added, removed or replaced by other code since then marks a seam.
        _integrity.Check(curves);
        var resultCurve = PushNextCurve(p0, curves);
        // Snapshot is taken after the push, so the curves pushed in this call, bridges included,
        // become the baseline for the next check.
        _integrity.Snapshot(path);

        return resultCurve;
    }

    /// <summary>
    /// Shifts _amp by how far the path's real end height differs from _prevAmp, so new heights
    /// continue from where the path actually ends; end y 0.5 and _prevAmp 0.2 add 0.3.
    /// </summary>
    private void PreCurveSeamFix(bool hasSeam, RingBuffer<BezierCurve> curves)
    {
        if (hasSeam && _seamOffset > 0)
        {
            float lastXPos = curves.back.p2.y;

            _amp += lastXPos - _prevAmp;
        }
    }

    /// <summary>
    /// Moves the new curve right by _seamOffset, leaving a gap from the path end, then fills it
    /// with two curves: one leaving along the last curve's end direction, one arriving along the
    /// new curve's start direction, with arms of _seamPointRatio * _seamOffset (0.25 * 0.75 =
    /// 0.1875) meeting halfway between the two arm tips.
    /// </summary>
    private void PostCurveSeamFix(bool hasSeam, RingBuffer<BezierCurve> curves, ref BezierCurve nextCurve)
    {
        if (hasSeam && _seamOffset > 0)
        {
            var delta = new Vector2(_seamOffset, 0);
            nextCurve.Move(delta);


            var lastCurve = curves.back;
            float length = _seamPointRatio * _seamOffset;

            var prevCurveEndPoint = lastCurve.p2;
            var prevP1 = prevCurveEndPoint + lastCurve.dir12 * length;
            var curP1 = nextCurve.p0;

            var curP2 = curP1 - nextCurve.dir01 * length;

            var curMidPoint = (prevP1 + curP2) * 0.5f;

            var r1 = new BezierCurve(prevCurveEndPoint, prevP1, curMidPoint);
            var r2 = new BezierCurve(curMidPoint, curP2, curP1);

            // Bridges are pushed before the new curve so the buffer stays in x order.
            curves.PushBack(r1);
            curves.PushBack(r2);
        }
    }


    private BezierCurve PushNextCurve(Vector2 p0, RingBuffer<BezierCurve> curves)
    {
        // A failed integrity check means the path no longer ends where this generator left it.
        bool hasSeam = !_integrity.state;

        PreCurveSeamFix(hasSeam, curves);


        var curve = NextCurve(p0);
        PostCurveSeamFix(hasSeam, curves, ref curve);


        curves.PushBack(curve);
        return curve;
    }

    private void UpdateRegion()
    {
        var regions = this.regions;

        // Repeats used up: picks another region, excluding the last one; if the exclusion yields
        // no index (for example a single region), the last region is kept.
        if (_repeatsLeft <= 0)
        {
            if (_lastRegionId >= 0)
            {
                int lastId = _lastRegionId;
                _lastRegionId = regions.GetIndexByProbabilitiesExcept(_lastRegionId);
                if (_lastRegionId < 0) _lastRegionId = lastId;
            }
            else
            {
                _lastRegionId = regions.GetIndexByProbabilities();
            }
            _repeatsLeft = regions[_lastRegionId].repeatTimes.Random(true);
        }
        else
        {
            --_repeatsLeft;
        }

        var lastRegion = _region;
        _region = regions[_lastRegionId];

        // Only a region change re-clamps the elevation; with the same region the elevation state
        // carries on.
        if (lastRegion != _region)
        {
            _targetElevation = RangeExt.Clamp(_region.absElevationRange, _targetElevation);
            _currentElevation = _targetElevation - _slopeDir;
        }
    }

    /// <summary>
    /// Angle in radians, in the range -π to π, of the direction from a to b.
    /// </summary>
    protected static float GetAngle(Vector2 a, Vector2 b)
    {
        var dir = b - a;
        return Mathf.Atan2(dir.y, dir.x);
    }
}
