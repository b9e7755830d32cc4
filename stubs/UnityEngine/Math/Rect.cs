// Stand-in for the engine's Rect and RectOffset: axis-aligned rectangles and paddings.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		private float m_XMin;
		private float m_YMin;
		private float m_Width;
		private float m_Height;

		public Rect(float x, float y, float width, float height)
		{
			this.m_XMin = x;
			this.m_YMin = y;
			this.m_Width = width;
			this.m_Height = height;
		}

		public Rect(Vector2 position, Vector2 size)
		{
			this.m_XMin = position.x;
			this.m_YMin = position.y;
			this.m_Width = size.x;
			this.m_Height = size.y;
		}

		public float x
		{
			get { return this.m_XMin; }
			set { this.m_XMin = value; }
		}

		public float y
		{
			get { return this.m_YMin; }
			set { this.m_YMin = value; }
		}

		public float width
		{
			get { return this.m_Width; }
			set { this.m_Width = value; }
		}

		public float height
		{
			get { return this.m_Height; }
			set { this.m_Height = value; }
		}

		public Vector2 position
		{
			get { return new Vector2(this.m_XMin, this.m_YMin); }
			set
			{
				this.m_XMin = value.x;
				this.m_YMin = value.y;
			}
		}

		public Vector2 size
		{
			get { return new Vector2(this.m_Width, this.m_Height); }
			set
			{
				this.m_Width = value.x;
				this.m_Height = value.y;
			}
		}

		public Vector2 center
		{
			get { return new Vector2(this.m_XMin + this.m_Width / 2f, this.m_YMin + this.m_Height / 2f); }
		}

		public Vector2 min
		{
			get { return new Vector2(this.xMin, this.yMin); }
			set
			{
				this.xMin = value.x;
				this.yMin = value.y;
			}
		}

		public Vector2 max
		{
			get { return new Vector2(this.xMax, this.yMax); }
			set
			{
				this.xMax = value.x;
				this.yMax = value.y;
			}
		}

		/// <summary>
		/// Unity's Rect returns the stored x here, so with a negative width its xMin is the right
		/// edge; this stub instead takes the smaller of x and x + width, as xMax takes the larger.
		/// Example: x 5 and width -2 give xMin 3 and xMax 5 here, but 5 and 3 in Unity, so Contains
		/// here accepts x 4, which Unity rejects.
		/// </summary>
		public float xMin
		{
			get { return Math.Min(this.m_XMin, this.m_XMin + this.m_Width); }
			set
			{
				float oldXMax = this.xMax;
				this.m_XMin = value;
				this.m_Width = oldXMax - this.m_XMin;
			}
		}

		public float yMin
		{
			get { return Math.Min(this.m_YMin, this.m_YMin + this.m_Height); }
			set
			{
				float oldYMax = this.yMax;
				this.m_YMin = value;
				this.m_Height = oldYMax - this.m_YMin;
			}
		}

		public float xMax
		{
			get { return Math.Max(this.m_XMin, this.m_XMin + this.m_Width); }
			set { this.m_Width = value - this.m_XMin; }
		}

		public float yMax
		{
			get { return Math.Max(this.m_YMin, this.m_YMin + this.m_Height); }
			set { this.m_Height = value - this.m_YMin; }
		}

		public bool Contains(Vector3 point)
		{
			return point.x >= this.xMin && point.x < this.xMax && point.y >= this.yMin && point.y < this.yMax;
		}

		public override bool Equals(object other)
		{
			return other is Rect && this.Equals((Rect)other);
		}

		public bool Equals(Rect other)
		{
			return this.m_XMin == other.m_XMin && this.m_YMin == other.m_YMin && this.m_Width == other.m_Width && this.m_Height == other.m_Height;
		}

		public override int GetHashCode()
		{
			return this.m_XMin.GetHashCode() ^ (this.m_Width.GetHashCode() << 2) ^ (this.m_YMin.GetHashCode() >> 2) ^ (this.m_Height.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", this.m_XMin, this.m_YMin, this.m_Width, this.m_Height);
		}
	}

	[Serializable]
	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset()
		{
		}

		public RectOffset(int left, int right, int top, int bottom)
		{
			this.left = left;
			this.right = right;
			this.top = top;
			this.bottom = bottom;
		}

		public int horizontal
		{
			get { return this.left + this.right; }
		}

		public int vertical
		{
			get { return this.top + this.bottom; }
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RectOffset (l:{0} r:{1} t:{2} b:{3})", this.left, this.right, this.top, this.bottom);
		}
	}
}
