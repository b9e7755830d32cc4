/*
 * Produces a path climbing at a fixed tilt. Each curve starts at the previous end, or at
 * (_startMoment, 0) on an empty path, spans a random step and rises step * tan(tilt) raised by a
 * random ratio. Its control point takes the x of one random point on the chord and the y of
 * another. Tilt is converted to radians only in OnEnable.
 */
using DALRITRO.Collections;
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/SegmentGenerators/SimpleSlope", fileName = "SimpleSlopeSegmentGenerator")]
public class SimpleSlopeSegmentGenerator : BaseProceduralSegmentGenerator
{
    [SerializeField] private FloatRange _stepRange = new FloatRange(0.5f, 1f);
    [SerializeField] private FloatRange _heightRatioRange = new FloatRange(0.1f, 0.2f);
    [SerializeField] private FloatRange _midRatio = new FloatRange(0.25f, 0.75f);
    [SerializeField] private float _tilt;

    private float _tiltRad;

    public float tilt { get { return _tilt; } }

    private void OnEnable()
    {
        _tiltRad = _tilt * Mathf.Deg2Rad;
    }

    public override BezierCurve Next(RingBezierPath path)
    {
        Vector2 p0;

        var curves = path.curves;
        if (curves.isEmpty)
        {
            p0 = new Vector2(_startMoment, 0);
        }
        else
        {
            p0 = curves.back.p2;
        }


        var step = _stepRange.Random();
        // Tilt 30° and step 0.8 give 0.462; a ratio of 0.15 raises it to 0.531.
        float segmentHeight = step * Mathf.Tan(_tiltRad);
        segmentHeight *= 1 + _heightRatioRange.Random();


        var dir = new Vector2(step, segmentHeight);
        var p2 = dir + p0;

        var mid = Vector2.Lerp(p0, p2, _midRatio.Random());

        var midStart = Vector2.Lerp(p0, p2, _midRatio.Random());
        // Mixing two independent chord points bends the curve off its chord; mid's y is not used.
        var midEnd = new Vector2(mid.x, midStart.y);


        var result = new BezierCurve(p0, midEnd, p2);


        curves.PushBack(result);
        return result;
    }
}
