/*
 * Builds a path of quadratic Bezier segments that rises and falls in smooth steps. Each NextCurve
 * call advances a three-phase cycle of Open, Flat and Close, then builds one curve for the new
 * phase. Close runs level and then climbs, Open climbs and then levels off, and Flat is a straight
 * level run. Each Close picks a fresh slope and half-amplitude, and that Close and the following
 * Open each add the half. Elevation counters decide when the slope direction reverses.
 */
using SC.Math;
using SC.Math.Geometry;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/SegmentGenerators/SmoothElevation", fileName = "SmoothElevationSegmentGenerator")]
public class SmoothElevationSegmentGenerator : BaseElevationSegmentGenerator<SmoothElevationSegmentGenerator.Region>
{
    [Serializable]
    public class Region : BaseRegion
    {
        public FloatRange flatRange =
            new FloatRange(0.5f, 0.5f);
        public FloatRange openRange =
            new FloatRange(0.5f, 0.5f);
        public FloatRange closeRange =
            new FloatRange(0.5f, 0.5f);
        [Tooltip("Open and Close parts are in inverted order for Up and Down slopes")]
        public bool isSymmetrical = true;
        /// <summary>
        /// When set, Close reuses the width drawn for Open instead of drawing its own.
        /// </summary>
        public bool isOpenCloseEqual;
    }

    private enum SlopeState
    {
        Open,
        Flat,
        Close,
    }

    [SerializeField]
    protected Region[] _regions =
        new Region[] { new Region() };
    protected override Region[] regions
    {
        get { return _regions; }
        set { _regions = value; }
    }

    /// <summary>
    /// Starts at Flat, so the first curve is a Close unless an integrity fix resets the cycle.
    /// </summary>
    private SlopeState _slopeState = SlopeState.Flat;

    private float _openWidth;
    private float _closeWidth;
    /// <summary>
    /// Half of the amplitude drawn at the last Close; for example, a draw of 2 gives 1, raising the
    /// height from 0 to 1 at Close and to 2 at Open.
    /// </summary>
    private float _halfAmp;

    protected override void ValidateFields()
    {
        base.ValidateFields();
        // Clamps both ends of every width range to zero or more, so curve end points never step
        // backwards in x.
        foreach (Region region in _regions)
        {
            region.flatRange.min =
                Mathf.Max(0, region.flatRange.min);
            region.flatRange.max =
                Mathf.Max(0, region.flatRange.max);

            region.openRange.min =
                Mathf.Max(0, region.openRange.min);
            region.openRange.max =
                Mathf.Max(0, region.openRange.max);

            region.closeRange.min =
                Mathf.Max(0, region.closeRange.min);
            region.closeRange.max =
                Mathf.Max(0, region.closeRange.max);
        }
    }

    protected override BezierCurve
        NextCurve(Vector2 p0)
    {
        NextElevation();

        var x0 = p0.x;
        var y0 = p0.y;

        var x1 = x0;
        var y1 = y0;
        switch (_slopeState)
        {
            // Close keeps the control point level with the start for the close width, so the curve
            // leaves flat before it climbs.
            case SlopeState.Close:
                x1 = x0 + _closeWidth;
                y1 = y0;
                break;
            case SlopeState.Open:
                y1 = _amp;
                // The climb's run is rise over tan(slope); a zero rise, as after the height clamp,
                // or a zero slope falls back to minStep instead of a zero or infinite width.
                // Example: rise 1 at 45 degrees gives width 1.
                float width1 = MathExt.Approximately(y1, y0) ||
                               MathExt.Approximately(_slope, 0)
                               ? _region.minStep
                               : (y1 - y0) / Mathf.Tan(_slope);
                x1 = x0 + Mathf.Abs(width1);
                break;
        }
        var p1 = new Vector2(x1, y1);

        var x2 = x0;
        var y2 = y0;
        switch (_slopeState)
        {
            case SlopeState.Flat:
                x2 = x0 + _region.flatRange.Random();
                break;
            case SlopeState.Close:
                y2 = _amp;
                // Here y1 equals y0, so a Close from 0 to an _amp of 1 at 45 degrees ends 1 unit
                // past the close width.
                float width2 = MathExt.Approximately(y1, y2) ||
                               MathExt.Approximately(_slope, 0)
                               ? _region.minStep
                               : (y2 - y1) / Mathf.Tan(_slope);
                x2 = x1 + Mathf.Abs(width2);
                break;
            case SlopeState.Open:
                x2 = x1 + _openWidth;
                y2 = y1;
                break;
        }
        var p2 = new Vector2(x2, y2);

        var curve = new BezierCurve(p0, p1, p2);

        return curve;
    }

    protected override void NextElevation()
    {
        FixElevationIfIntegrityViolated();

        FloatRange openRange, closeRange;
        // For downward slopes in symmetrical regions the open and close ranges swap, so the
        // descent mirrors the ascent.
        if (_slopeDir > 0 || !_region.isSymmetrical)
        {
            openRange = _region.openRange;
            closeRange = _region.closeRange;
        }
        else
        {
            closeRange = _region.openRange;
            openRange = _region.closeRange;
        }
        _openWidth = openRange.Random();
        if (_region.isOpenCloseEqual)
        {
            _closeWidth = _openWidth;
        }
        else
        {
            _closeWidth = closeRange.Random();
        }

        _slopeState = NextSlopeState(_slopeState);

        // Slope and half-amplitude are chosen once per step at Close and reused by the following
        // Open; both take the sign of _slopeDir, and the slope is converted from degrees.
        if (_slopeState == SlopeState.Close)
        {
            FloatRange slopeRange = _slopeDir >= 0
                                    ? _region.upSlopeRange
                                    : _region.downSlopeRange;
            _slope =
                _slopeDir * slopeRange.Random() * Mathf.Deg2Rad;

            _halfAmp = _slopeDir * _region.ampRange.Random() * 0.5f;
        }

        switch (_slopeState)
        {
            case SlopeState.Open:
            case SlopeState.Close:
                _prevAmp = _amp;
                _amp += _halfAmp;
                if (_isHeightLimited)
                {
                    _amp = _heightRange.Clamp(_amp);
                }
                break;
        }

        // Only Open advances the elevation counter, once per finished step; reaching the target
        // flips the direction and picks a new target clamped to the absolute range.
        if (_slopeState == SlopeState.Open)
        {
            if (_currentElevation != _targetElevation)
            {
                _currentElevation += _slopeDir;
            }
            if (_currentElevation == _targetElevation)
            {
                _slopeDir = -_slopeDir;
                _targetElevation +=
                    _slopeDir * _region.elevationRange.Random(true);
                _targetElevation = _region
                                       .absElevationRange.Clamp(
                    _targetElevation);
            }
        }
    }

    private void FixElevationIfIntegrityViolated()
    {
        if (!_integrity.state)
        {
            // PrevSlopeState(Flat) is Open, so the NextSlopeState call that follows yields Flat
            // and the cycle restarts with a level run.
            _slopeState =
                PrevSlopeState(SlopeState.Flat);

            _slopeDir = 1;
            _targetElevation =
                _region.absElevationRange.Clamp(_targetElevation);
            // Starting one below the target with an upward direction means the next Open reaches
            // the target and reverses.
            _currentElevation = _targetElevation - _slopeDir;
        }
    }

    private static SlopeState
        NextSlopeState(SlopeState slopeState)
    {
        switch (slopeState)
        {
            case SlopeState.Open:
                return SlopeState.Flat;
            case SlopeState.Flat:
                return SlopeState.Close;
            case SlopeState.Close:
            default:
                return SlopeState.Open;
        }
    }

    private static SlopeState
        PrevSlopeState(SlopeState slopeState)
    {
        switch (slopeState)
        {
            case SlopeState.Flat:
                return SlopeState.Open;
            case SlopeState.Close:
                return SlopeState.Flat;
            case SlopeState.Open:
            default:
                return SlopeState.Close;
        }
    }
}
