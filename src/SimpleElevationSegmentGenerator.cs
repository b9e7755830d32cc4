/*
 * Elevation generator alternating flat and sloped curves. NextCurve places p1 either level at a
 * fixed step (flat) or at _amp reached at angle _slope, then calls NextElevation and places p2
 * level again or at _midAmp. NextElevation toggles flat mode, moves elevation one step toward the
 * target, reverses direction and picks a new target on arrival, then draws a new amplitude, mid
 * ratio and slope angle.
 */
using DALRITRO.Collections;
using SC.Math;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/SegmentGenerators/SimpleElevation", fileName = "SimpleElevationSegmentGenerator")]
public class SimpleElevationSegmentGenerator : BaseElevationSegmentGenerator<SimpleElevationSegmentGenerator.Region>
{
    [Serializable]
    public class Region : BaseRegion
    {
        public bool isWavy = false;
        /// <summary>
        /// Fraction of the way from the old to the new amplitude where a sloped curve ends.
        /// </summary>
        [MinMaxRange(0, 1)] public FloatRange midRange = new FloatRange(0.36f, 0.64f);
        /// <summary>
        /// Horizontal length of each half of a flat curve.
        /// </summary>
        public float noSlopeStep = 0.5f;
    }



    [SerializeField] protected Region[] _regions = new Region[] { new Region() };
    protected float _midAmp;
    protected bool _noSlope = true;

    protected override Region[] regions { get { return _regions; } set { _regions = value; } }

    protected override BezierCurve NextCurve(Vector2 p0)
    {
        float x0 = p0.x;
        float y0 = p0.y;

        float y1, dx1;
        if (_noSlope)
        {
            y1 = y0;
            dx1 = _region.noSlopeStep;
        }
        else
        {
            y1 = _amp;
            // Run from rise over tan(slope): rising 0.3 at 15° gives 0.3 / 0.268 ≈ 1.12. With no
            // rise or a zero slope, minStep is used so tan is never divided into zero.
            dx1 =
                !MathExt.Approximately(y0, y1, 0.00000001f) &&
                !MathExt.Approximately(_slope, 0, 0.00000001f) ?
                Mathf.Abs((y1 - y0) / Mathf.Tan(_slope)) : _region.minStep;
        }
        float x1 = x0 + dx1;
        var p1 = new Vector2(x1, y1);

        // Runs between the two halves, so p2 uses the new _midAmp and _slope while p1 used the
        // previous ones.
        NextElevation();


        float y2, dx2;
        if (_noSlope)
        {
            y2 = y1;
            dx2 = _region.noSlopeStep;
        }
        else
        {
            y2 = _midAmp;
            dx2 =
                !MathExt.Approximately(y1, y2, 0.00000001f) &&
                !MathExt.Approximately(_slope, 0, 0.00000001f) ?
                (y2 - y1) / Mathf.Tan(_slope) : _region.minStep;
        }
        // dx2 keeps its sign from a descending slope, so Abs keeps x moving right.
        float x2 = x1 + Mathf.Abs(dx2);
        var p2 = new Vector2(x2, y2);

        return new BezierCurve(p0, p1, p2);
    }

    protected override void NextElevation()
    {
        _noSlope = !_noSlope;


        if (_noSlope)
        {
            if (_currentElevation != _targetElevation)
            {
                _currentElevation += _slopeDir;
            }

            if (_currentElevation == _targetElevation)
            {
                // Reaching the target forces a slope on this curve and turns the direction around.
                _noSlope = false;
                _slopeDir = -_slopeDir;
                _targetElevation += _slopeDir * _region.elevationRange.Random(true);
                _targetElevation = RangeExt.Clamp(_region.absElevationRange, _targetElevation);
            }
        }


        FloatRange elevRange = _slopeDir >= 0 ?
            _region.upSlopeRange : _region.downSlopeRange;

        float midRange = _region.midRange.Random();
        // Wavy regions mirror the mid ratio on descents; 0.4 becomes 0.6.
        if (_region.isWavy && _slopeDir < 0) midRange = 1 - midRange;

        _prevAmp = _amp;
        _amp += _slopeDir * _region.ampRange.Random();

        if (_isHeightLimited)
        {
            _amp = RangeExt.Clamp(_heightRange, _amp);
        }

        // The curve end sits between the old and new amplitude at the drawn ratio.
        _midAmp = Mathf.Lerp(_prevAmp, _amp, midRange);
        _slope = _slopeDir * elevRange.Random() * Mathf.Deg2Rad;
    }
}
