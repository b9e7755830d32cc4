/*
 * Stores a 2D cubic Bezier curve as four control points and evaluates it. Sample gives the point
 * at parameter t. GetT solves the x polynomial for t using Cardano's formula. The second
 * constructor chains a new segment onto an earlier one so the joint keeps its direction. The
 * indexer lets other code loop over the four points.
 */
using System;

using UnityEngine;

namespace Cubic
{
    [Serializable]
    public struct BezierCurve
    {
        public Vector2 p0;
        public Vector2 p1;
        public Vector2 p2;
        public Vector2 p3;

        /// <summary>
        /// A placeholder value rather than a drawable curve. All four points sit at float.MinValue
        /// on both axes, so its x span covers only float.MinValue itself.
        /// </summary>
        public static BezierCurve identity
        {
            get { return _identity; }
        }

        private static readonly BezierCurve _identity
            = new BezierCurve()
            {
                p0 = Vector2.one * float.MinValue,
                p1 = Vector2.one * float.MinValue,
                p2 = Vector2.one * float.MinValue,
                p3 = Vector2.one * float.MinValue,
            };

        /// <summary>
        /// Index 0 to 3 reads or writes p0 to p3, and any other index throws. Because this is a
        /// struct, writing through a copy changes only that copy.
        /// </summary>
        public Vector2 this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0: return p0;
                    case 1: return p1;
                    case 2: return p2;
                    case 3: return p3;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (i)
                {
                    case 0: p0 = value; break;
                    case 1: p1 = value; break;
                    case 2: p2 = value; break;
                    case 3: p3 = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public BezierCurve(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
        {
            this.p0 = p0;
            this.p1 = p1;
            this.p2 = p2;
            this.p3 = p3;
        }

        /// <summary>
        /// Starts where prev ends and places p1 p1Distance along prev's end tangent, so the two
        /// segments meet without a kink. If prev.p2 equals prev.p3, Unity's normalized gives a zero
        /// vector and p1 lands on p0.
        /// </summary>
        public BezierCurve(BezierCurve prev, float p1Distance, Vector2 p2, Vector2 p3)
        {
            var direction = (prev.p3 - prev.p2).normalized;
            p0 = prev.p3;
            p1 = p0 + p1Distance * direction;
            this.p2 = p2;
            this.p3 = p3;
        }

        //http://mathworld.wolfram.com/BernsteinPolynomial.html

        public Vector2 Sample(float t)
        {
            var u = 1 - t;
            var tt = t * t;
            var uu = u * u;
            var uuu = uu * u;
            var ttt = tt * t;
            // This is the cubic Bernstein form. At t = 0.5 the weights are 0.125, 0.375, 0.375 and
            // 0.125.
            return uuu * p0 + 3f * uu * t * p1 + 3f * u * tt * p2 + ttt * p3;
        }

        public float GetT(float x)
        {
            float f_x_m_1 = p0.x;
            float f_x_0_0 = p1.x;
            float f_x_0_1 = p2.x;
            float f_x_1_0 = p3.x;

            // calculate coefficients of a cubic polynomial that, on the interval [0,1] yields x,
            // that is, solve the Bezier equation (https://en.wikipedia.org/wiki/File:Bezier_3_big.png) 
            // Note that we ignore the values of the Y axis, as t is the normalized parameter we are 
            // searching for.

            float denom = f_x_1_0 - 3 * (f_x_0_1 - f_x_0_0) - f_x_m_1;

            float A = (3 * (f_x_0_1 - 2f * f_x_0_0 + f_x_m_1)) / denom;

            float B = 3 * (f_x_0_0 - f_x_m_1) / denom;

            float C = (f_x_m_1 - x) / denom;

            // Solving the cubic.

            float A_s_3 = -A / 3;
            float A_s_3_cubed = A_s_3 * A_s_3 * A_s_3;

            float B_s_3 = B / 3;
            float C_s_2 = C / 2;

            float ct_rad_obj_2 = B_s_3 * A / 2;

            float rad_obj = A_s_3_cubed + ct_rad_obj_2 - C_s_2;
            float rad_obj_squared = rad_obj * rad_obj;

            float ct_sqrt = B_s_3 - (A_s_3 * A_s_3);
            float ct_sqrt_cubed = ct_sqrt * ct_sqrt * ct_sqrt;

            // rad is the Cardano discriminant. A negative value means three real roots, which this
            // method reports as -1 instead of a root.
            float rad = rad_obj_squared + ct_sqrt_cubed;

            if (rad < 0)
            {
                return -1;
            }

            float sqrt_rad = Mathf.Sqrt(rad);

            float rado_pos = rad_obj + sqrt_rad;

            float rado_neg = rad_obj - sqrt_rad;

            float abs_pos = Mathf.Abs(rado_pos);
            float abs_neg = Mathf.Abs(rado_neg);

            float pos_sign_t = Mathf.Sign(rado_pos);
            float neg_sign_t = Mathf.Sign(rado_neg);

            // Each cube root is taken as |v|^0.33333 with the sign put back, because Pow of a
            // negative base is not real. Adding A_s_3 undoes the shift that removed the t² term.
            float y_0 = Mathf.Pow(abs_pos, 0.33333f) * pos_sign_t + Mathf.Pow(abs_neg, 0.33333f) * neg_sign_t + A_s_3;
            return y_0;
        }
    }
}
