/*
 * Represents a quadratic Bezier curve by three 2D control points. Sample evaluates it at parameter
 * t, and the GetT overloads solve the x polynomial backwards to find t for a given x. SampleY
 * chains the double-precision GetT with Sample to drop a point vertically onto the curve. The
 * x-range helpers compare only against p0.x and p2.x, treating the curve as running from p0 to p2
 * along x.
 */
using System;
using UnityEngine;

[Serializable]
public struct BezierCurve
{
    /// <summary>
    /// Sentinel with all points at negative infinity.
    /// </summary>
    public static  readonly BezierCurve  empty  = new BezierCurve
                                                {
                                                    p0 = Vector2.one * float.NegativeInfinity,
                                                    p1 = Vector2.one * float.NegativeInfinity,
                                                    p2 = Vector2.one * float.NegativeInfinity
                                                };

    public Vector2  p0;
    public Vector2  p1;
    public Vector2  p2;

    public static bool operator ==(BezierCurve left, BezierCurve right)
    {
        // Unity's Vector2 == is tolerance-based and subtracts components, which turns infinite
        // components into NaN. The exact Equals fallback is what lets empty equal itself.
        bool ret =  (left.p0 == right.p0 || left.p0.Equals(right.p0)) &&
                    (left.p1 == right.p1 || left.p1.Equals(right.p1)) &&
                    (left.p2 == right.p2 || left.p2.Equals(right.p2));
        
        return ret;
    }

    public static bool operator !=(BezierCurve left, BezierCurve right)
    {
        bool ret =  !(left == right);

        return ret;
    }

    /// <summary>
    /// Maps 0..2 to p0..p2 so callers can loop over the points; any other index throws.
    /// </summary>
    public Vector2 this [int i]
    {
        get
        {
            switch (i)
            {
                case 0:
                {
                    return p0;
                }

                case 1:
                {
                    return p1;
                }

                case 2:
                {
                    return p2;
                }

                default:
                {
                    throw new IndexOutOfRangeException();
                }
            }
        }

        set
        {
            switch (i)
            {
                case 0:
                {
                    p0 = value;
                    break;
                }

                case 1:
                {
                    p1 = value;
                    break;
                }

                case 2:
                {
                    p2 = value;
                    break;
                }

                default:
                {
                    throw new IndexOutOfRangeException();
                }
            }
        }
    }

    /// <summary>
    /// Tangent directions at t = 0 and t = 1; a zero-length leg gives a zero vector.
    /// </summary>
    public Vector2  dir01 { get { return (p1 - p0).normalized; } }
    public Vector2  dir12 { get { return (p2 - p1).normalized; } }

    public         BezierCurve(Vector2 p0, Vector2 p1, Vector2 p2)
    {
        this.p0     = p0;
        this.p1     = p1;
        this.p2     = p2;
    }

    /// <summary>
    /// Continues prev without a kink: p0 is prev.p2, and p1 lies along prev's end direction. With
    /// proj, the distance becomes a horizontal offset: for direction (0.6, 0.8) and distance 3 the
    /// leg grows to 5, which puts p1 3 units right of p0.
    /// </summary>
    public  BezierCurve(BezierCurve prev, float p1Distance, Vector2 p2, bool proj = false)
    {
        Vector2     dir     = (prev.p2 - prev.p1).normalized;

        p0                  = prev.p2;

        if (proj == true)
        {
            float   dot     = Vector2.Dot(Vector2.right, dir);

            // The floor keeps a vertical or leftward direction from dividing by zero or flipping
            // the leg.
            dot             = Mathf.Max(dot, 0.001f);
            p1Distance     /= dot;
        }

        p1                  = p0 + (p1Distance * dir);
        this.p2             = p2;
    }

    public void     Move(Vector2 offset)
    {
        p0                  += offset;
        p1                  += offset;
        p2                  += offset;
    }

    /// <summary>
    /// Computes (1-t)^2 p0 + 2(1-t)t p1 + t^2 p2; t is not clamped.
    /// </summary>
    public Vector2  Sample(float t)
    {
        float   t0t     = 1.0f - t;
        float   t2      = t0t * t0t;
        float   tt0     = t0t * t;
        float   t02     = t * t;
        Vector2 ret     = (t2 * p0) +
                          (2f * tt0 * p1) +
                          (t02 * p2);

        return ret;
    }

    /// <summary>
    /// On success point becomes the curve point at its x. Any t outside 0..1, including the
    /// float.MinValue no-root marker, leaves point unchanged and returns false.
    /// </summary>
    public bool     SampleY(ref Vector2 point)
    {
        float   t   = GetT((double)point.x);
        bool    ret = false;

        if ((t >= 0f) && (t <= 1f))
        {
            point   = Sample(t);
            ret     = true;
        }

        return ret;
    }

    /// <summary>
    /// Solves p0.x + 2t(p1.x - p0.x) + t^2(p0.x - 2p1.x + p2.x) = x. Here c is twice the t^2
    /// coefficient, so det equals b^2 - 4AC and dividing by c is dividing by 2A. Both roots come
    /// back unfiltered.
    /// </summary>
    public void     GetT(float x, out float t1, out float t2)
    {
        float   px      = p0.x;
        float   p1x     = p1.x;
        float   p2x     = p2.x;
        float   c       = 2 * (px - (2 * p1x) + p2x);

        // The curve is nearly linear in x, so it is solved directly: p0.x = 0, p1.x = 1, x = 1
        // gives (0 - 1) / (0 - 1) * 0.5 = 0.5. Equal p0.x and p1.x give 0.
        if ((c > -0.0001f) &&
            (c < 0.0001f))
        {
            float   lt          = 0;

            if (px != p1x)
            {
                lt              = (px - x) / (px - p1x) * 0.5f;
            }

            t1 = t2 = lt;

            return;
        }

        float   b       = 2f * (p1x - px);
        float   a       = px - x;
        float   det     = (b * b) - ((2f * c) * a);

        if (det < 0f)
        {
            // float.MinValue marks that there is no real root.
            t1 = t2 = float.MinValue;

            return;
        }

        float   detsqrt     = Mathf.Sqrt(det);
        
        t1 = (-b + detsqrt) / c;
        t2 = (-b - detsqrt) / c;
    }

    /// <summary>
    /// Here a and c swap names compared with the out overload. Returns the first root in 0..1, t1
    /// before t2, or else float.MinValue; the linear branch skips that check. Example: p0.x = 0,
    /// p1.x = 0, p2.x = 1 and x = 0.25 give det = 1, t1 = 0.5 and t2 = -0.5.
    /// </summary>
    public float    GetT(float x)
    {
        float   px      = p0.x;
        float   p1x     = p1.x;
        float   p2x     = p2.x;
        float   a       = 2 * (px - (2 * p1x) + p2x);

        if ((a > -0.0001f) &&
            (a < 0.0001f))
        {
            float   lt          = 0;

            if (px != p1x)
            {
                lt              = (px - x) / (px - p1x) * 0.5f;
            }

            return lt;
        }

        float   b       = 2f * (p1x - px);
        float   c       = px - x;
        float   det     = (b * b) - ((2f * a) * c);

        if (det < 0f)
        {
            return float.MinValue;
        }

        float   detsqrt     = Mathf.Sqrt(det);
        float   t1          = (-b + detsqrt) / a;
        float   t2          = (-b - detsqrt) / a;

        if ((t1 >= 0f) &&
            (t1 <= 1f))
        {
            return  t1;
        }

        if ((t2 >= 0f) &&
            (t2 <= 1f))
        {
            return  t2;
        }

        return     float.MinValue;
    }

    /// <summary>
    /// Double-precision twin used by SampleY, with a tighter 0.00001 linear threshold.
    /// </summary>
    public float    GetT(double x)
    {
        double  px      = p0.x;
        double  p1x     = p1.x;
        double  p2x     = p2.x;
        double  a       = 2 * (px - (2 * p1x) + p2x);

        if ((a > -0.00001) &&
            (a < 0.00001))
        {
            double  lt          = 0;

            if (px != p1x)
            {
                lt              = (px - x) / (px - p1x) * 0.5;
            }

            return (float)lt;
        }

        double  b       = 2 * (p1x - px);
        double  c       = px - x;
        double  det     = (b * b) - ((2 * a) * c);

        if (det < 0)
        {
            return float.MinValue;
        }

        double  detsqrt     = Math.Sqrt(det);
        double  t1          = (-b + detsqrt) / a;
        double  t2          = (-b - detsqrt) / a;

        if ((t1 >= 0) &&
            (t1 <= 1))
        {
            return  (float)t1;
        }

        if ((t2 >= 0) &&
            (t2 <= 1))
        {
            return  (float)t2;
        }

        return     float.MinValue;
    }

    /// <summary>
    /// The test is inclusive; if p0.x exceeds p2.x, no x is in range.
    /// </summary>
    public bool     IsInRange(Vector2 p)
    {
        float   px      = p.x;
        bool    ret     = (px >= p0.x) && (px <= p2.x);

        return ret;
    }

    public bool IsInRange(float x)
    {
        bool    ret     = (x >= p0.x) && (x <= p2.x);

        return ret;
    }

    /// <summary>
    /// Returns -1 left of p0.x, 1 right of p2.x and 0 inside; the left test wins when p0.x &gt;
    /// p2.x.
    /// </summary>
    public int      GetInRange(Vector2 p)
    {
        float   px      = p.x;

        if (px < p0.x)
        {
            return  -1;
        }

        if (px > p2.x)
        {
            return  1;
        }

        return  0;
    }

    public int  GetInRange(float x)
    {
        if (x < p0.x)
        {
            return  -1;
        }

        if (x > p2.x)
        {
            return  1;
        }

        return  0;
    }

    /// <summary>
    /// Anything that is not a BezierCurve, null included, is unequal; otherwise the tolerant ==
    /// decides.
    /// </summary>
    public override bool      Equals(object other)
    {
        if (!(other is BezierCurve))
        {
            return  false;
        }

        BezierCurve   curve     = (BezierCurve)other;
        bool            ret     = this == curve;

        return  ret;
    }

    public override int         GetHashCode()
    {
        int ret     = 13;

        ret         = (ret * 17) + p0.GetHashCode();
        ret         = (ret * 31) + p1.GetHashCode();
        ret         = (ret * 37) + p2.GetHashCode();

        return  ret;
    }
}
