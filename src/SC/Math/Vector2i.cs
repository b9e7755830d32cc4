/*
 * A serializable pair of ints for grid cells and steps: the arithmetic operators build new values,
 * Vector2 converts to and from it, and equality compares both components with a hash that agrees,
 * so equal values match as dictionary or set keys.
 */
using System;
using UnityEngine;

namespace SC.Math
{
	/// <summary>
	/// Integer 2D vector for grid cells and steps; equal when both components are.
	/// </summary>
	[Serializable]
	public struct Vector2i : IEquatable<Vector2i>
	{
		public int x;
		public int y;

		public Vector2i(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2i zero
		{
			get { return new Vector2i(0, 0); }
		}

		public static Vector2i one
		{
			get { return new Vector2i(1, 1); }
		}

		public static Vector2i up
		{
			get { return new Vector2i(0, 1); }
		}

		public static Vector2i down
		{
			get { return new Vector2i(0, -1); }
		}

		public static Vector2i left
		{
			get { return new Vector2i(-1, 0); }
		}

		public static Vector2i right
		{
			get { return new Vector2i(1, 0); }
		}

		/// <summary>
		/// Length of the vector as a float: (3, 4) gives 5.
		/// </summary>
		public float magnitude
		{
			get { return UnityEngine.Mathf.Sqrt(this.x * this.x + this.y * this.y); }
		}

		/// <summary>
		/// Changes this value in place; called on a copy, such as one returned by a property, it
		/// leaves the original as it was.
		/// </summary>
		public void Set(int x, int y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2i operator +(Vector2i a, Vector2i b)
		{
			return new Vector2i(a.x + b.x, a.y + b.y);
		}

		public static Vector2i operator -(Vector2i a, Vector2i b)
		{
			return new Vector2i(a.x - b.x, a.y - b.y);
		}

		public static Vector2i operator -(Vector2i a)
		{
			return new Vector2i(-a.x, -a.y);
		}

		public static Vector2i operator *(Vector2i a, int d)
		{
			return new Vector2i(a.x * d, a.y * d);
		}

		/// <summary>
		/// Integer division per component truncates toward zero: (-3, 5) / 2 gives (-1, 2); a d of
		/// zero throws DivideByZeroException.
		/// </summary>
		public static Vector2i operator /(Vector2i a, int d)
		{
			return new Vector2i(a.x / d, a.y / d);
		}

		public static implicit operator Vector2(Vector2i v)
		{
			return new Vector2(v.x, v.y);
		}

		/// <summary>
		/// Truncates each component toward zero, as an int cast does: (0.9, -1) gives (0, -1).
		/// </summary>
		public static explicit operator Vector2i(Vector2 v)
		{
			return new Vector2i((int)v.x, (int)v.y);
		}

		public static bool operator ==(Vector2i a, Vector2i b)
		{
			return a.x == b.x && a.y == b.y;
		}

		public static bool operator !=(Vector2i a, Vector2i b)
		{
			return !(a == b);
		}

		public bool Equals(Vector2i other)
		{
			return this == other;
		}

		public override bool Equals(object obj)
		{
			// Only a boxed Vector2i can be equal; a Vector2 with the same components, or null,
			// gives false.
			return obj is Vector2i && this == (Vector2i)obj;
		}

		public override int GetHashCode()
		{
			// Each component is scaled by its own constant before the XOR, so swapped pairs such
			// as (1, 0) and (0, 1) hash differently.
			return this.x * 73856093 ^ this.y * 19349663;
		}

		public override string ToString()
		{
			return "(" + this.x + ", " + this.y + ")";
		}
	}
}
