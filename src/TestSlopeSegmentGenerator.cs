/*
 * Appends straight downhill test segments, each starting where the last curve ends, or at the
 * origin for an empty path, and ending 1 right and 0.5 down.
 */
using DALRITRO.Collections;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/SegmentGenerators/TestSlope", fileName = "TestSlopeSegmentGenerator")]
public class TestSlopeSegmentGenerator : BaseProceduralSegmentGenerator
{
    public override BezierCurve Next(RingBezierPath path)
    {
        RingBuffer<BezierCurve> curves = path.curves;
        Vector2 p0 = curves.isEmpty ? Vector2.zero : curves.back.p2;

        var p2 = new Vector2(1, -0.5f) + p0;
        // A midpoint control point keeps the curve straight.
        var p1 = (p2 + p0) * 0.5f;

        var curve = new BezierCurve(p0, p1, p2);

        curves.PushBack(curve);

        return curve;
    }
}
