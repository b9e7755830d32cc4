/*
 * Produces a wavy path by stepping an integer elevation back and forth across zero and scaling it
 * by random amplitudes. Each Next advances _currentElevation by _elevationStep, draws a step width
 * and tangent, and builds the curve from _startMoment on an empty path or from the last curve's
 * end otherwise. When the target elevation is reached, the step reverses toward the other sign and
 * a new target of random size is drawn. The curve is pushed into the path here and also returned.
 */
using DALRITRO.Collections;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/SegmentGenerators/Curved", fileName = "CurvedSegmentGenerator")]
public class CurvedSegmentGenerator : BaseProceduralSegmentGenerator
{
    [SerializeField] private bool _tangentDependsOnStep;
    [SerializeField] private bool _ampDependsOnStep;
    [SerializeField] private FloatRange _tangentRange = new FloatRange(0.5f, 0.75f);
    [SerializeField] private IntRange _elevationRange = new IntRange(1, 2);
    [SerializeField] private FloatRange _ampRange = new FloatRange(0.05f, 0.25f);
    [SerializeField] private FloatRange _stepRange = new FloatRange(0.5f, 2.5f);

    private int _elevationStep;
    private int _targetElevation;
    private int _currentElevation;

    public override BezierCurve Next(RingBezierPath path)
    {
        var curves = path.curves;
        _currentElevation += _elevationStep;

        float step = _stepRange.Random();
        float tangent = CalculateTangent(_tangentRange, _stepRange, step);

        BezierCurve curve;

        if (curves.isEmpty)
        {
            // Each point draws its own amplitude, so heights differ across the first curve unless
            // the elevation is 0, as on the very first call.
            var p0 = new Vector2(_startMoment, CalculateAmp(_ampRange, _stepRange, step) * _currentElevation);
            var p1 = new Vector2(_startMoment + tangent * step, CalculateAmp(_ampRange, _stepRange, step) * _currentElevation);
            var p2 = new Vector2(_startMoment + step, CalculateAmp(_ampRange, _stepRange, step) * _currentElevation);
            curve = new BezierCurve(p0, p1, p2);
        }
        else
        {
            BezierCurve last = curves.back;

            float lastX = last.p2.x;
            // Here the tangent is scaled by the step and passed to the continuing constructor; in
            // the first branch it sets p1's x instead.
            tangent *= step;
            var p2 = new Vector2(lastX + step, CalculateAmp(_ampRange, _stepRange, step) * _currentElevation);
            curve = new BezierCurve(last, tangent, p2, false);
        }

        // From the zero start, current 0 equals target 0, Mathf.Sign(0) is 1, so the step becomes
        // -1 and the target -1 or -2.
        if (_currentElevation == _targetElevation)
        {
            _elevationStep = -(int)Mathf.Sign(_currentElevation);
            _targetElevation = _elevationStep * _elevationRange.Random(true);
        }

        curves.PushBack(curve);
        return curve;
    }

    private float CalculateTangent(FloatRange tangentRange, FloatRange stepRange, float step)
    {
        float t = tangentRange.Random();
        if (_tangentDependsOnStep)
        {
            // InverseLerp maps the step to 0 to 1; step 1.5 in (0.5, 2.5) gives 0.5 and halves the
            // tangent.
            t *= Mathf.InverseLerp(stepRange.min, stepRange.max, step);
        }

        return t;
    }

    private float CalculateAmp(FloatRange ampRange, FloatRange stepRange, float step)
    {
        // Dividing by the largest elevation keeps amplitude times elevation within ampRange; max 2
        // and a 0.2 draw give 0.1, so elevation 2 reaches 0.2. Max(1, …) keeps the divisor
        // positive.
        float normalize = Mathf.Max(1, _elevationRange.max);

        float a = ampRange.Random();
        if (_ampDependsOnStep)
        {
            a *= Mathf.InverseLerp(stepRange.min, stepRange.max, step);
        }

        return a / normalize;
    }
}
