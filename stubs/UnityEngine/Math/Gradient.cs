// Stand-in for the engine's Gradient: colour and alpha keys, blended or fixed.
using System;

namespace UnityEngine
{
	public enum GradientMode
	{
		Blend = 0,
		Fixed = 1
	}

	[Serializable]
	public struct GradientColorKey
	{
		public Color color;
		public float time;

		public GradientColorKey(Color col, float time)
		{
			this.color = col;
			this.time = time;
		}
	}

	[Serializable]
	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;

		public GradientAlphaKey(float alpha, float time)
		{
			this.alpha = alpha;
			this.time = time;
		}
	}

	[Serializable]
	public class Gradient
	{
		private GradientColorKey[] m_ColorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		private GradientAlphaKey[] m_AlphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
		private GradientMode m_Mode = GradientMode.Blend;

		public GradientColorKey[] colorKeys
		{
			get { return (GradientColorKey[])this.m_ColorKeys.Clone(); }
			set
			{
				this.m_ColorKeys = (GradientColorKey[])value.Clone();
				Array.Sort(this.m_ColorKeys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public GradientAlphaKey[] alphaKeys
		{
			get { return (GradientAlphaKey[])this.m_AlphaKeys.Clone(); }
			set
			{
				this.m_AlphaKeys = (GradientAlphaKey[])value.Clone();
				Array.Sort(this.m_AlphaKeys, (a, b) => a.time.CompareTo(b.time));
			}
		}

		public GradientMode mode
		{
			get { return this.m_Mode; }
			set { this.m_Mode = value; }
		}

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
		{
			this.colorKeys = colorKeys;
			this.alphaKeys = alphaKeys;
		}

		public Color Evaluate(float time)
		{
			Color result = this.EvaluateColor(time);
			result.a = this.EvaluateAlpha(time);
			return result;
		}

		private Color EvaluateColor(float time)
		{
			GradientColorKey[] keys = this.m_ColorKeys;
			if (keys.Length == 0)
			{
				return Color.white;
			}
			if (time <= keys[0].time)
			{
				return keys[0].color;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					if (this.m_Mode == GradientMode.Fixed)
					{
						return keys[i].color;
					}
					float t = Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time);
					return Color.Lerp(keys[i - 1].color, keys[i].color, t);
				}
			}
			return keys[keys.Length - 1].color;
		}

		private float EvaluateAlpha(float time)
		{
			GradientAlphaKey[] keys = this.m_AlphaKeys;
			if (keys.Length == 0)
			{
				return 1f;
			}
			if (time <= keys[0].time)
			{
				return keys[0].alpha;
			}
			for (int i = 1; i < keys.Length; i++)
			{
				if (time <= keys[i].time)
				{
					if (this.m_Mode == GradientMode.Fixed)
					{
						return keys[i].alpha;
					}
					float t = Mathf.InverseLerp(keys[i - 1].time, keys[i].time, time);
					return Mathf.Lerp(keys[i - 1].alpha, keys[i].alpha, t);
				}
			}
			return keys[keys.Length - 1].alpha;
		}
	}
}
