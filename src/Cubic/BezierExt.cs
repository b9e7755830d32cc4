/*
 * Extension helpers on BezierCurve: sampling by x, rotating the control points, and De Casteljau
 * splitting. Each takes the curve by value, so the caller's curve changes only if it stores the
 * returned result.
 */
using UnityEngine;

namespace Cubic
{
    using SC.Math;

    public static class BezierExt
    {
        public static float SampleByX(this BezierCurve curve, float x)
        {
            // Maps x to t linearly between the end x values, clamped to 0..1. With p0.x = 10 and
            // p3.x = 20, x = 15 gives t = 0.5. The sampled point has that exact x only when x(t)
            // is linear.
            var t = Mathf.InverseLerp(curve.p0.x, curve.p3.x, x);
            return curve.Sample(t).y;
        }

        public static BezierCurve Rotate(this BezierCurve curve, float angle, Vector2 pivot)
        {
            for (int i = 0; i < 4; i++)
            {
                var p = curve[i] - pivot;
                curve[i] = pivot + p.Rotate(angle);
            }

            return curve;
        }

        public static BezierCurve RotateAroundP0(this BezierCurve curve, float angle)
        {
            var pivot = curve.p0;
            // The loop starts at 1 because p0 is the pivot and stays in place.
            for (int i = 1; i < 4; i++)
            {
                var p = curve[i] - pivot;
                curve[i] = pivot + p.Rotate(angle);
            }

            return curve;
        }

        //De Casteljau's algorithm

        public static void Split(this BezierCurve curve, float t, out BezierCurve head, out BezierCurve tail)
        {
            var u = 1 - t;
            var tt = t * t;
            var uu = u * u;
            var ut = u * t;
            var ut2 = ut * 2f;
            var ut3 = ut * 3f;
            var uuu = uu * u;
            var ttt = tt * t;

            var p0 = curve.p0;
            var p1 = curve.p1;
            var p2 = curve.p2;
            var p3 = curve.p3;

            // head covers 0..t and tail covers t..1, and both share Sample(t) as their joint. At t
            // = 0.5, head.p1 is the midpoint of p0 and p1, and head.p2 is 0.25p0 + 0.5p1 + 0.25p2.
            head.p0 = p0;
            head.p1 = u * p0 + t * p1;
            head.p2 = uu * p0 + ut2 * p1 + tt * p2;
            head.p3 = uuu * p0 + u * ut3 * p1 + t * ut3 * p2 + ttt * p3;


            tail.p0 = head.p3;
            tail.p1 = uu * p1 + ut2 * p2 + tt * p3;
            tail.p2 = u * p2 + t * p3;
            tail.p3 = p3;
        }

        /// <summary>
        /// Uses the same arithmetic as the out overload but keeps only the head.
        /// </summary>
        public static BezierCurve Split(this BezierCurve curve, float t)
        {
            var u = 1 - t;
            var tt = t * t;
            var uu = u * u;
            var ut = u * t;
            var ut2 = ut * 2f;
            var ut3 = ut * 3f;
            var uuu = uu * u;
            var ttt = tt * t;

            var p0 = curve.p0;
            var p1 = curve.p1;
            var p2 = curve.p2;
            var p3 = curve.p3;
            BezierCurve head;

            head.p0 = p0;
            head.p1 = u * p0 + t * p1;
            head.p2 = uu * p0 + ut2 * p1 + tt * p2;
            head.p3 = uuu * p0 + u * ut3 * p1 + t * ut3 * p2 + ttt * p3;

            return head;
        }
    }
}
