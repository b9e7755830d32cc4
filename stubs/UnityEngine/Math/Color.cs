// Stand-in for the engine's Color and Color32: RGBA colours with the engine's conversions.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color blue { get { return new Color(0f, 0f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92156863f, 0.015686275f, 1f); } }
		public static Color magenta { get { return new Color(1f, 0f, 1f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		// Hue, saturation and value in [0, 1]; the result is not clamped.
		public static Color HSVToRGB(float H, float S, float V)
		{
			Color result = white;
			if (S == 0f)
			{
				result.r = V;
				result.g = V;
				result.b = V;
			}
			else if (V == 0f)
			{
				result.r = 0f;
				result.g = 0f;
				result.b = 0f;
			}
			else
			{
				float h = H * 6f;
				int sector = (int)Math.Floor(h);
				float f = h - sector;
				float p = V * (1f - S);
				float q = V * (1f - S * f);
				float t = V * (1f - S * (1f - f));
				switch (sector)
				{
					case -1:
						result.r = V;
						result.g = p;
						result.b = q;
						break;
					case 0:
						result.r = V;
						result.g = t;
						result.b = p;
						break;
					case 1:
						result.r = q;
						result.g = V;
						result.b = p;
						break;
					case 2:
						result.r = p;
						result.g = V;
						result.b = t;
						break;
					case 3:
						result.r = p;
						result.g = q;
						result.b = V;
						break;
					case 4:
						result.r = t;
						result.g = p;
						result.b = V;
						break;
					case 5:
						result.r = V;
						result.g = p;
						result.b = q;
						break;
					case 6:
						result.r = V;
						result.g = t;
						result.b = p;
						break;
				}
			}
			return result;
		}

		public static Color operator *(Color a, float b)
		{
			return new Color(a.r * b, a.g * b, a.b * b, a.a * b);
		}

		public static bool operator ==(Color lhs, Color rhs)
		{
			// Equal within the engine's vector tolerance.
			float dr = lhs.r - rhs.r;
			float dg = lhs.g - rhs.g;
			float db = lhs.b - rhs.b;
			float da = lhs.a - rhs.a;
			return dr * dr + dg * dg + db * db + da * da < 1E-05f * 1E-05f;
		}

		public static bool operator !=(Color lhs, Color rhs)
		{
			return !(lhs == rhs);
		}

		public static implicit operator Vector4(Color c)
		{
			return new Vector4(c.r, c.g, c.b, c.a);
		}

		public override bool Equals(object other)
		{
			return other is Color && this.Equals((Color)other);
		}

		public bool Equals(Color other)
		{
			// Compares the channels with the float == operator, so a colour with a NaN channel is
			// never equal to itself. Unity compares each channel with float.Equals, which counts
			// NaN as equal to NaN.
			return this.r == other.r && this.g == other.g && this.b == other.b && this.a == other.a;
		}

		public override int GetHashCode()
		{
			return ((Vector4)this).GetHashCode();
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", this.r, this.g, this.b, this.a);
		}
	}

	[Serializable]
	public struct Color32 : IEquatable<Color32>
	{
		public byte r;
		public byte g;
		public byte b;
		public byte a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color32(Color c)
		{
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}

		public static implicit operator Color(Color32 c)
		{
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}

		private static byte ToByte(float value)
		{
			return (byte)Math.Round(Mathf.Clamp01(value) * 255f);
		}

		public override bool Equals(object other)
		{
			return other is Color32 && this.Equals((Color32)other);
		}

		public bool Equals(Color32 other)
		{
			return this.r == other.r && this.g == other.g && this.b == other.b && this.a == other.a;
		}

		public override int GetHashCode()
		{
			return this.r | (this.g << 8) | (this.b << 16) | (this.a << 24);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", this.r, this.g, this.b, this.a);
		}
	}
}
