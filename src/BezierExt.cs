/*
 * Extension methods that sample a BezierCurve by x, rotate it, and cut it with de Casteljau
 * subdivision. BezierCurve is a struct, so each method works on its own copy and hands back new
 * curves rather than changing the caller's.
 */
using SC.Math;
using UnityEngine;

public static class BezierExt
{
    private static readonly Vector3 kVector3Up      = Vector3.up;
    private static readonly Vector3 kVector3Down    = Vector3.down;

    /// <summary>
    /// Returns 0 when x lies outside the curve, because SampleY then leaves the zero y untouched.
    /// </summary>
    public static float SampleByX(this BezierCurve curve, float x)
    {
        Vector2 p   = new Vector2(x, 0);

        curve.SampleY(ref p);

        return  p.y;
    }

    public static void  SampleByX(this BezierCurve curve, ref Vector2 point)
    {
        curve.SampleY(ref point);
    }
    
    public static BezierCurve    Rotate(this BezierCurve curve, float angle, Vector2 pivot)
    {
        for (int i = 0; i < 3; ++i)
        {
            Vector2     v       = curve[i] - pivot;
            curve[i]            = pivot + v.Rotate(angle);
        }

        return  curve;
    }

    /// <summary>
    /// p0 is the pivot, so the loop starts at 1 and leaves p0 unchanged.
    /// </summary>
    public static BezierCurve    RotateAroundP0(this BezierCurve curve, float angle)
    {
        var     center      = curve.p0;
        
        for (int i = 1; i < 3; ++i)
        {
            Vector2     v       = curve[i] - center;
            curve[i]            = center + v.Rotate(angle);
        }

        return  curve;
    }

    /// <summary>
    /// This is de Casteljau at t: head.p2 equals Sample(t) and is shared as tail.p0. head.p1 and
    /// tail.p1 interpolate p0-p1 and p1-p2 by t, so at t = 0.5 head.p1 is the midpoint of p0 and
    /// p1.
    /// </summary>
    public static void  Split(this BezierCurve curve, float t, out BezierCurve head, out BezierCurve tail)
    {
        float   invt    = 1.0f - t;
        float   tmp     = invt * 2;
        Vector2 p0      = curve.p0;
        Vector2 p1      = curve.p1;
        Vector2 p2      = curve.p2;
        Vector2 a       = invt * p0;
        Vector2 b       = t * p1;
        Vector2 c       = t * p2;

        head.p0         = p0;
        head.p1         = a + b;
        head.p2         = (invt * a) + (tmp * b) + (t * c);

        tail.p0         = head.p2;
        tail.p1         = (invt * p1) + c;
        tail.p2         = p2;
    }

    /// <summary>
    /// Keeps the part from p0 up to posX. The end x is overwritten with posX to remove rounding
    /// drift from GetT.
    /// </summary>
    public static BezierCurve   SplitByX(this BezierCurve curve, float posX)
    {
        float       t       = curve.GetT(posX);
        BezierCurve head    = curve.Split(t);
        Vector2     end     = head.p2;

        end.x               = posX;
        head.p2             = end;

        return  head;
    }

    /// <summary>
    /// Head half of the split above, built without the tail.
    /// </summary>
    public static BezierCurve   Split(this BezierCurve curve, float t)
    {
        float       invt    = 1.0f - t;
        float       tmp     = invt * 2;
        float       t2      = t * t;
        Vector2     p0      = curve.p0;
        Vector2     p1      = curve.p1;
        Vector2     p2      = curve.p2;
        Vector2     a       = invt * p0;
        Vector2     b       = t * p1;

        BezierCurve ret;

        ret.p0              = p0;
        ret.p1              = a + b;
        ret.p2              = (invt * a) + (tmp * b) + (t2 * p2);

        return  ret;
    }
}
