/*
 * Compares Colors component by component with exact float equality and no tolerance, hashing
 * through Color's own hash.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ColorComparer : IEqualityComparer<Color>
{
    public bool Equals(Color x, Color y)
    {
        return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
    }

    public int GetHashCode(Color obj)
    {
        return obj.GetHashCode();
    }
}
