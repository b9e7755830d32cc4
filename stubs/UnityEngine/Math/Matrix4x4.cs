// Stand-in for the engine's Matrix4x4: a column-major 4x4 float matrix for transforms.
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Matrix4x4 : IEquatable<Matrix4x4>
	{
		public float m00;
		public float m10;
		public float m20;
		public float m30;
		public float m01;
		public float m11;
		public float m21;
		public float m31;
		public float m02;
		public float m12;
		public float m22;
		public float m32;
		public float m03;
		public float m13;
		public float m23;
		public float m33;

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = default(Matrix4x4);
				m.m00 = 1f;
				m.m11 = 1f;
				m.m22 = 1f;
				m.m33 = 1f;
				return m;
			}
		}

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			float x = q.x * 2f;
			float y = q.y * 2f;
			float z = q.z * 2f;
			float xx = q.x * x;
			float yy = q.y * y;
			float zz = q.z * z;
			float xy = q.x * y;
			float xz = q.x * z;
			float yz = q.y * z;
			float wx = q.w * x;
			float wy = q.w * y;
			float wz = q.w * z;
			Matrix4x4 m;
			m.m00 = (1f - (yy + zz)) * s.x;
			m.m10 = (xy + wz) * s.x;
			m.m20 = (xz - wy) * s.x;
			m.m30 = 0f;
			m.m01 = (xy - wz) * s.y;
			m.m11 = (1f - (xx + zz)) * s.y;
			m.m21 = (yz + wx) * s.y;
			m.m31 = 0f;
			m.m02 = (xz + wy) * s.z;
			m.m12 = (yz - wx) * s.z;
			m.m22 = (1f - (xx + yy)) * s.z;
			m.m32 = 0f;
			m.m03 = pos.x;
			m.m13 = pos.y;
			m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}

		public void SetTRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			this = TRS(pos, q, s);
		}

		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			Vector3 result;
			result.x = this.m00 * point.x + this.m01 * point.y + this.m02 * point.z + this.m03;
			result.y = this.m10 * point.x + this.m11 * point.y + this.m12 * point.z + this.m13;
			result.z = this.m20 * point.x + this.m21 * point.y + this.m22 * point.z + this.m23;
			return result;
		}

		public override bool Equals(object other)
		{
			return other is Matrix4x4 && this.Equals((Matrix4x4)other);
		}

		public bool Equals(Matrix4x4 other)
		{
			return this.m00 == other.m00 && this.m10 == other.m10 && this.m20 == other.m20 && this.m30 == other.m30
				&& this.m01 == other.m01 && this.m11 == other.m11 && this.m21 == other.m21 && this.m31 == other.m31
				&& this.m02 == other.m02 && this.m12 == other.m12 && this.m22 == other.m22 && this.m32 == other.m32
				&& this.m03 == other.m03 && this.m13 == other.m13 && this.m23 == other.m23 && this.m33 == other.m33;
		}

		public override int GetHashCode()
		{
			// Unity hashes a matrix by XOR-ing its four column hashes after shifting them by 0, 2,
			// -2 and -1 bits. HashCode.Combine is instead seeded per process, so these values
			// differ from Unity's and change from run to run. Do not store them or compare them
			// across processes.
			return HashCode.Combine(HashCode.Combine(this.m00, this.m10, this.m20, this.m30), HashCode.Combine(this.m01, this.m11, this.m21, this.m31), HashCode.Combine(this.m02, this.m12, this.m22, this.m32), HashCode.Combine(this.m03, this.m13, this.m23, this.m33));
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:F5}\t{1:F5}\t{2:F5}\t{3:F5}\n{4:F5}\t{5:F5}\t{6:F5}\t{7:F5}\n{8:F5}\t{9:F5}\t{10:F5}\t{11:F5}\n{12:F5}\t{13:F5}\t{14:F5}\t{15:F5}\n",
				this.m00, this.m01, this.m02, this.m03, this.m10, this.m11, this.m12, this.m13, this.m20, this.m21, this.m22, this.m23, this.m30, this.m31, this.m32, this.m33);
		}
	}
}
