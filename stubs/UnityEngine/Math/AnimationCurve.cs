// Stand-in for the engine's AnimationCurve, Keyframe and WrapMode: a keyed curve evaluated with Hermite splines.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2,
		PingPong = 4,
		Default = 0,
		ClampForever = 8,
		Clamp = 1
	}

	/// <summary>
	/// Unity's Keyframe also carries tangent weights and a weighted mode, but this one has neither.
	/// Every segment that Evaluate builds is therefore a plain unweighted Hermite curve.
	/// </summary>
	[Serializable]
	public struct Keyframe
	{
		private float m_Time;
		private float m_Value;
		private float m_InTangent;
		private float m_OutTangent;

		public Keyframe(float time, float value)
		{
			this.m_Time = time;
			this.m_Value = value;
			this.m_InTangent = 0f;
			this.m_OutTangent = 0f;
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.m_Time = time;
			this.m_Value = value;
			this.m_InTangent = inTangent;
			this.m_OutTangent = outTangent;
		}

		public float time
		{
			get { return this.m_Time; }
			set { this.m_Time = value; }
		}

		public float value
		{
			get { return this.m_Value; }
			set { this.m_Value = value; }
		}

		public float inTangent
		{
			get { return this.m_InTangent; }
			set { this.m_InTangent = value; }
		}

		public float outTangent
		{
			get { return this.m_OutTangent; }
			set { this.m_OutTangent = value; }
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		// Kept sorted by time.
		private List<Keyframe> m_Keys = new List<Keyframe>();
		private WrapMode m_PreWrapMode = WrapMode.ClampForever;
		private WrapMode m_PostWrapMode = WrapMode.ClampForever;

		public AnimationCurve()
		{
		}

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public Keyframe[] keys
		{
			get { return this.m_Keys.ToArray(); }
			set
			{
				this.m_Keys.Clear();
				if (value != null)
				{
					this.m_Keys.AddRange(value);
					this.m_Keys.Sort((a, b) => a.time.CompareTo(b.time));
				}
			}
		}

		public int length
		{
			get { return this.m_Keys.Count; }
		}

		public WrapMode preWrapMode
		{
			get { return this.m_PreWrapMode; }
			set { this.m_PreWrapMode = value; }
		}

		public WrapMode postWrapMode
		{
			get { return this.m_PostWrapMode; }
			set { this.m_PostWrapMode = value; }
		}

		// Adds a key with zero tangents; returns its index, or -1 when a key already sits at that time.
		public int AddKey(float time, float value)
		{
			// Unlike Unity, whose AddKey(time, value) computes smooth tangents for the new key,
			// this overload keeps the zero tangents that the two-argument Keyframe constructor
			// sets. A new key therefore leaves and enters flat unless SmoothTangents is called on
			// its returned index.
			return this.AddKey(new Keyframe(time, value));
		}

		public int AddKey(Keyframe key)
		{
			int index = 0;
			while (index < this.m_Keys.Count && this.m_Keys[index].time < key.time)
			{
				index++;
			}
			if (index < this.m_Keys.Count && this.m_Keys[index].time == key.time)
			{
				return -1;
			}
			this.m_Keys.Insert(index, key);
			return index;
		}

		// Sets both tangents of the key to a blend of the slopes towards its neighbours;
		// weight 0 averages them, 1 takes the left slope only, -1 the right slope only.
		public void SmoothTangents(int index, float weight)
		{
			int count = this.m_Keys.Count;
			if (index < 0 || index >= count || count < 2)
			{
				return;
			}
			Keyframe key = this.m_Keys[index];
			float tangent;
			if (index == 0)
			{
				tangent = Slope(key, this.m_Keys[1]);
			}
			else if (index == count - 1)
			{
				tangent = Slope(this.m_Keys[index - 1], key);
			}
			else
			{
				float left = Slope(this.m_Keys[index - 1], key);
				float right = Slope(key, this.m_Keys[index + 1]);
				tangent = (1f + weight) * 0.5f * left + (1f - weight) * 0.5f * right;
			}
			key.inTangent = tangent;
			key.outTangent = tangent;
			this.m_Keys[index] = key;
		}

		private static float Slope(Keyframe a, Keyframe b)
		{
			float dt = b.time - a.time;
			return dt != 0f ? (b.value - a.value) / dt : 0f;
		}

		public float Evaluate(float time)
		{
			int count = this.m_Keys.Count;
			if (count == 0)
			{
				return 0f;
			}
			if (count == 1)
			{
				return this.m_Keys[0].value;
			}
			Keyframe first = this.m_Keys[0];
			Keyframe last = this.m_Keys[count - 1];
			float begin = first.time;
			float end = last.time;
			float span = end - begin;
			if (time < begin)
			{
				if (span <= 0f || !IsRepeating(this.m_PreWrapMode))
				{
					return first.value;
				}
				time = Wrap(this.m_PreWrapMode, time, begin, span);
			}
			else if (time > end)
			{
				if (span <= 0f || !IsRepeating(this.m_PostWrapMode))
				{
					return last.value;
				}
				time = Wrap(this.m_PostWrapMode, time, begin, span);
			}
			int right = 1;
			while (right < count - 1 && this.m_Keys[right].time < time)
			{
				right++;
			}
			return Interpolate(this.m_Keys[right - 1], this.m_Keys[right], time);
		}

		private static bool IsRepeating(WrapMode mode)
		{
			return mode == WrapMode.Loop || mode == WrapMode.PingPong;
		}

		private static float Wrap(WrapMode mode, float time, float begin, float span)
		{
			if (mode == WrapMode.Loop)
			{
				return begin + Mathf.Repeat(time - begin, span);
			}
			return begin + Mathf.PingPong(time - begin, span);
		}

		private static float Interpolate(Keyframe k0, Keyframe k1, float time)
		{
			float dt = k1.time - k0.time;
			if (dt <= 0f)
			{
				return k1.value;
			}
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
			{
				// Stepped: hold the left key's value until the next key.
				return time < k1.time ? k0.value : k1.value;
			}
			float t = (time - k0.time) / dt;
			float t2 = t * t;
			float t3 = t2 * t;
			float m0 = k0.outTangent * dt;
			float m1 = k1.inTangent * dt;
			float h00 = 2f * t3 - 3f * t2 + 1f;
			float h10 = t3 - 2f * t2 + t;
			float h01 = -2f * t3 + 3f * t2;
			float h11 = t3 - t2;
			return h00 * k0.value + h10 * m0 + h01 * k1.value + h11 * m1;
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			if (timeStart == timeEnd)
			{
				return new AnimationCurve(new Keyframe(timeStart, valueStart));
			}
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
