// Stand-in for the engine's Bounds: an axis-aligned box kept as centre and extents.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.m_Center = center;
			this.m_Extents = size * 0.5f;
		}

		public Vector3 center
		{
			get { return this.m_Center; }
			set { this.m_Center = value; }
		}

		/// <summary>
		/// Only a getter here, while Unity's Bounds also has setters for size and extents. To
		/// resize this stub, set min or max, or call SetMinMax.
		/// </summary>
		public Vector3 size
		{
			get { return this.m_Extents * 2f; }
		}

		public Vector3 extents
		{
			get { return this.m_Extents; }
		}

		public Vector3 min
		{
			get { return this.m_Center - this.m_Extents; }
			set { this.SetMinMax(value, this.max); }
		}

		public Vector3 max
		{
			get { return this.m_Center + this.m_Extents; }
			set { this.SetMinMax(this.min, value); }
		}

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			this.m_Extents = (max - min) * 0.5f;
			this.m_Center = min + this.m_Extents;
		}

		public void Encapsulate(Vector3 point)
		{
			this.SetMinMax(Min(this.min, point), Max(this.max, point));
		}

		public void Encapsulate(Bounds bounds)
		{
			this.Encapsulate(bounds.center - bounds.extents);
			this.Encapsulate(bounds.center + bounds.extents);
		}

		private static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		private static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}

		public override bool Equals(object other)
		{
			return other is Bounds && this.Equals((Bounds)other);
		}

		public bool Equals(Bounds other)
		{
			return this.m_Center.Equals(other.m_Center) && this.m_Extents.Equals(other.m_Extents);
		}

		public override int GetHashCode()
		{
			return this.m_Center.GetHashCode() ^ (this.m_Extents.GetHashCode() << 2);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", this.m_Center, this.m_Extents);
		}
	}
}
