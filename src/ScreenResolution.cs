/*
 * Holds a serializable width and height pair that converts implicitly to and from Unity's
 * Resolution and compares by both dimensions, with zero by zero marking an undefined size.
 */
using UnityEngine;

[System.Serializable]
public struct ScreenResolution : System.IEquatable<ScreenResolution>
{
    public static readonly ScreenResolution Undefined = new ScreenResolution() { width = 0, height = 0 };

    public int width;
    public int height;

    public ScreenResolution(int width, int height)
    {
        this.width = width;
        this.height = height;
    }

    public static implicit operator ScreenResolution(Resolution source)
    {
        return new ScreenResolution()
        {
            width = source.width,
            height = source.height,
        };
    }

    /// <summary>
    /// Refresh rate is set to zero, so a round trip through this struct loses the source refresh
    /// rate.
    /// </summary>
    public static implicit operator Resolution(ScreenResolution source)
    {
        return new Resolution()
        {
            width = source.width,
            height = source.height,
            refreshRate = 0
        };
    }

    public static bool operator ==(ScreenResolution c1, ScreenResolution c2)
    {
        return c1.Equals(c2);
    }

    public static bool operator !=(ScreenResolution c1, ScreenResolution c2)
    {
        return !c1.Equals(c2);
    }

    public override int GetHashCode()
    {
        // Mixes both field hashes with factor 17 without overflow checks, so equal values always
        // hash alike.
        return unchecked((7 * 17) + width.GetHashCode()) * 17 + height.GetHashCode();
    }

    public override bool Equals(object other)
    {
        // Yields false for null or any other type, including a boxed Unity Resolution.
        return other is ScreenResolution && Equals((ScreenResolution)other);
    }

    public bool Equals(ScreenResolution other)
    {
        return width == other.width && height == other.height;
    }

    public override string ToString()
    {
        // Only the zero by zero value gets the undefined label.
        if (Equals(Undefined))
        {
            return $"Undefined ({this.width} x {this.height})";
        }

        return $"{this.width} x {this.height}";
    }
}
