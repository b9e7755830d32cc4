/*
 * Keeps a bounded run of Bezier segments in a ring buffer, treated as ordered by x, and answers
 * height queries along it. ReplaceBack trims the path where the new segments start and then
 * appends them. DiscardAfter does that trimming by cutting the segment that contains the x. The
 * Sample overloads find the segment spanning a point's x and write its y, and the two-argument
 * form keeps the last hit segment as a cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Cubic
{
    using DALRITRO.Collections;

    public class RingBezierPath
    {
        protected RingBuffer<BezierCurve> _curves;

        public RingBuffer<BezierCurve> curves
        {
            get { return _curves; }
        }

        public RingBezierPath(int capacity)
        {
            _curves = new RingBuffer<BezierCurve>(capacity);
        }

        public bool DiscardAfter(Vector2 point)
        {
            return DiscardAfter(point.x);
        }

        /// <summary>
        /// Walks back from the newest segment while segments end at or past posX; the last one
        /// visited is the segment containing posX. Example: segments end at 10, 20 and 30 with posX
        /// 15. Two segments are counted, the 10..20 segment is split at t = 0.5, both are removed,
        /// and its head is pushed back. If posX lies before the front, every segment is counted and
        /// t clamps to 0.
        /// </summary>
        public bool DiscardAfter(float posX)
        {
            int count = 0;
            int curvesCount = _curves.count;
            if(curvesCount <= 0) { return false; }

            BezierCurve curve = new BezierCurve();
            for (int i = curvesCount - 1; i >= 0; i--)
            {
                var candidate = _curves[i];
                if (candidate.p3.x >= posX) { curve = candidate; count++; }
                else { break; }
            }

            if (count > curvesCount) { throw new InvalidOperationException("Attempting to remove more curves than available."); }
            var removed = count > 0;

            if (count > 0)
            {
                var t = Mathf.InverseLerp(curve.p0.x, curve.p3.x, posX);
                var queue = curve.Split(t);
                curves.RemoveBack(count);
                curves.PushBack(queue);
            }

            return removed;
        }

        public void ReplaceBack(IList<BezierCurve> curves)
        {
            ReplaceBack(curves, Vector2.zero);
        }

        /// <summary>
        /// An empty list does nothing. Otherwise the path is cut at the first incoming start,
        /// shifted by offset, before the shifted copies are appended.
        /// </summary>
        public void ReplaceBack(IList<BezierCurve> curves, Vector2 offset)
        {
            if (curves.Count < 1) { return; }

            var nextCurve = curves[0];
            if (Vector2.zero == offset)
            {
                DiscardAfter(nextCurve.p0);
                PushInternal(curves);
                return;
            }

            DiscardAfter(nextCurve.p0 + offset);
            PushInternal(curves, offset);
        }

        public bool Sample(ref Vector2 point)
        {
            var dummy = BezierCurve.identity;
            return SampleInternal(ref point, ref dummy);
        }

        /// <summary>
        /// curve is a hint: if point.x falls within it, no search runs; otherwise the search
        /// replaces it with the segment found. Passing identity makes the hint fail for any x above
        /// float.MinValue. On false, point and curve are left unchanged.
        /// </summary>
        public bool Sample(ref Vector2 point, ref BezierCurve curve)
        {
            if (IsInRange(point, curve, curve))
            {
                point.y = curve.SampleByX(point.x);
                return true;
            }

            //find the correct curve if outside the current one.
            return SampleInternal(ref point, ref curve);
        }

        private bool SampleInternal(ref Vector2 point, ref BezierCurve curve)
        {
            if (IsInPath(point))
            {
                // Linear scan from the front, so at a shared endpoint the earlier segment wins.
                for (int i = 0, count = _curves.count; i < count; i++)
                {
                    var element = _curves[i];
                    if (IsInRange(point, element, element))
                    {
                        point.y = element.SampleByX(point.x);
                        curve = element;
                        return true;
                    }
                }
            }

            return false;
        }

        private void PushInternal(IList<BezierCurve> curves, Vector2 offset)
        {
            for (int i = 0, count = curves.Count; i < count; i++)
            {
                var toPush = curves[i];
                toPush.p0 += offset;
                toPush.p1 += offset;
                toPush.p2 += offset;
                toPush.p3 += offset;
                _curves.PushBack(toPush);
            }
        }

        private void PushInternal(IList<BezierCurve> curves)
        {
            for (int i = 0, count = curves.Count; i < count; i++)
            {
                var toPush = curves[i];
                _curves.PushBack(toPush);
            }
        }

        private bool IsInPath(Vector2 point)
        {
            return !_curves.isEmpty && IsInRange(point, _curves.front, _curves.back);
        }

        private static bool IsInRange(Vector2 point, BezierCurve leftCurve, BezierCurve rightCurve)
        {
            var x = point.x;
            var min = leftCurve.p0.x;
            var max = rightCurve.p3.x;
            return x >= min && x <= max;
        }

    }
}
