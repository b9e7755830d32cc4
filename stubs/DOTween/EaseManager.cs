// Stand-in for the library's ease functions: maps elapsed time to eased progress for every ease type.
using System;
using UnityEngine;

namespace DG.Tweening.Core.Easing
{
	public static class EaseManager
	{
		private const float PiOver2 = (float)(Math.PI * 0.5);
		private const float TwoPi = (float)(Math.PI * 2.0);

		// Default ease of tweeners, also used for Ease.Unset.
		internal const Ease DefaultEase = Ease.OutQuad;

		public static float Evaluate(Tween t, float time, float duration, float overshootOrAmplitude, float period)
		{
			return EaseManager.Evaluate(t.easeType, t.customEase, time, duration, overshootOrAmplitude, period);
		}

		internal static float Evaluate(Ease easeType, AnimationCurve customEase, float time, float duration, float overshootOrAmplitude, float period)
		{
			if (duration <= 0f)
			{
				return EaseManager.Normalized(easeType, customEase, 1f, overshootOrAmplitude, period);
			}
			return EaseManager.Normalized(easeType, customEase, time / duration, overshootOrAmplitude, period);
		}

		private static float Normalized(Ease easeType, AnimationCurve customEase, float x, float overshoot, float period)
		{
			switch (easeType)
			{
				case Ease.Unset:
					return EaseManager.Normalized(EaseManager.DefaultEase, null, x, overshoot, period);
				case Ease.Linear:
					return x;
				case Ease.InSine:
					return 1f - (float)Math.Cos(x * EaseManager.PiOver2);
				case Ease.OutSine:
					return (float)Math.Sin(x * EaseManager.PiOver2);
				case Ease.InOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * x) - 1f);
				case Ease.OutInSine:
					if (x < 0.5f)
					{
						return 0.5f * (float)Math.Sin(Math.PI * x);
					}
					return 1f - 0.5f * (float)Math.Cos((x - 0.5f) * Math.PI);
				case Ease.InQuad:
					return x * x;
				case Ease.OutQuad:
					return -x * (x - 2f);
				case Ease.InOutQuad:
					return EaseManager.InOutPower(x, 2);
				case Ease.InCubic:
					return x * x * x;
				case Ease.OutCubic:
					return 1f - EaseManager.Power(1f - x, 3);
				case Ease.InOutCubic:
					return EaseManager.InOutPower(x, 3);
				case Ease.InQuart:
					return EaseManager.Power(x, 4);
				case Ease.OutQuart:
					return 1f - EaseManager.Power(1f - x, 4);
				case Ease.InOutQuart:
					return EaseManager.InOutPower(x, 4);
				case Ease.InQuint:
					return EaseManager.Power(x, 5);
				case Ease.OutQuint:
					return 1f - EaseManager.Power(1f - x, 5);
				case Ease.InOutQuint:
					return EaseManager.InOutPower(x, 5);
				case Ease.InExpo:
					return x <= 0f ? 0f : (float)Math.Pow(2.0, 10.0 * (x - 1f));
				case Ease.OutExpo:
					return x >= 1f ? 1f : 1f - (float)Math.Pow(2.0, -10.0 * x);
				case Ease.InOutExpo:
					if (x <= 0f)
					{
						return 0f;
					}
					if (x >= 1f)
					{
						return 1f;
					}
					if (x < 0.5f)
					{
						return 0.5f * (float)Math.Pow(2.0, 20.0 * x - 10.0);
					}
					return 1f - 0.5f * (float)Math.Pow(2.0, -20.0 * x + 10.0);
				case Ease.InCirc:
					return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - x * x));
				case Ease.OutCirc:
					return (float)Math.Sqrt(Math.Max(0f, 1f - (x - 1f) * (x - 1f)));
				case Ease.InOutCirc:
					if (x < 0.5f)
					{
						return 0.5f * (1f - (float)Math.Sqrt(Math.Max(0f, 1f - 4f * x * x)));
					}
					return 0.5f * ((float)Math.Sqrt(Math.Max(0f, 1f - (2f * x - 2f) * (2f * x - 2f))) + 1f);
				case Ease.InElastic:
					return EaseManager.InElastic(x, overshoot, period);
				case Ease.OutElastic:
					return 1f - EaseManager.InElastic(1f - x, overshoot, period);
				case Ease.InOutElastic:
					if (x < 0.5f)
					{
						return 0.5f * EaseManager.InElastic(2f * x, overshoot, period);
					}
					return 0.5f + 0.5f * (1f - EaseManager.InElastic(2f - 2f * x, overshoot, period));
				case Ease.InBack:
					return x * x * ((overshoot + 1f) * x - overshoot);
				case Ease.OutBack:
					x -= 1f;
					return x * x * ((overshoot + 1f) * x + overshoot) + 1f;
				case Ease.InOutBack:
				{
					float s = overshoot * 1.525f;
					float y = 2f * x;
					if (y < 1f)
					{
						return 0.5f * (y * y * ((s + 1f) * y - s));
					}
					y -= 2f;
					return 0.5f * (y * y * ((s + 1f) * y + s) + 2f);
				}
				case Ease.InBounce:
					return 1f - EaseManager.OutBounce(1f - x);
				case Ease.OutBounce:
					return EaseManager.OutBounce(x);
				case Ease.InOutBounce:
					if (x < 0.5f)
					{
						return 0.5f * (1f - EaseManager.OutBounce(1f - 2f * x));
					}
					return 0.5f * EaseManager.OutBounce(2f * x - 1f) + 0.5f;
				case Ease.Flash:
					return EaseManager.Flash(x, overshoot);
				case Ease.InFlash:
					return EaseManager.Flash(x * x, overshoot);
				case Ease.OutFlash:
					return EaseManager.Flash(-x * (x - 2f), overshoot);
				case Ease.InOutFlash:
					return EaseManager.Flash(EaseManager.InOutPower(x, 2), overshoot);
				case Ease.INTERNAL_Custom:
					return EaseManager.Curve(customEase, x);
				// Ease values that match no case give linear progress here, while the library's
				// ease switch falls back to OutQuad.
				default:
					return x;
			}
		}

		private static float Power(float x, int power)
		{
			float result = 1f;
			for (int i = 0; i < power; i++)
			{
				result *= x;
			}
			return result;
		}

		// First half eases in to 0.5, second half eases out from 0.5.
		private static float InOutPower(float x, int power)
		{
			if (x < 0.5f)
			{
				return 0.5f * EaseManager.Power(2f * x, power);
			}
			return 1f - 0.5f * EaseManager.Power(2f - 2f * x, power);
		}

		// Amplitude below 1 is raised to 1; period 0 means 0.3 of the run.
		private static float InElastic(float x, float amplitude, float period)
		{
			if (x <= 0f)
			{
				return 0f;
			}
			if (x >= 1f)
			{
				return 1f;
			}
			if (period == 0f)
			{
				period = 0.3f;
			}
			float shift;
			if (amplitude < 1f)
			{
				amplitude = 1f;
				shift = period / 4f;
			}
			else
			{
				shift = period / EaseManager.TwoPi * (float)Math.Asin(1f / amplitude);
			}
			x -= 1f;
			return -(amplitude * (float)Math.Pow(2.0, 10.0 * x) * (float)Math.Sin((x - shift) * EaseManager.TwoPi / period));
		}

		private static float OutBounce(float x)
		{
			if (x < 1f / 2.75f)
			{
				return 7.5625f * x * x;
			}
			if (x < 2f / 2.75f)
			{
				x -= 1.5f / 2.75f;
				return 7.5625f * x * x + 0.75f;
			}
			if (x < 2.5f / 2.75f)
			{
				x -= 2.25f / 2.75f;
				return 7.5625f * x * x + 0.9375f;
			}
			x -= 2.625f / 2.75f;
			return 7.5625f * x * x + 0.984375f;
		}

		// Goes back and forth between start and end: the overshoot value (rounded, at least 1) is the number
		// of one-way runs, so an odd count ends at the end value and an even count back at the start.
		private static float Flash(float x, float overshoot)
		{
			int runs = Math.Max(1, (int)Math.Round(overshoot));
			float scaled = x * runs;
			int run = Math.Min(runs - 1, (int)Math.Floor(scaled));
			float inRun = scaled - run;
			return run % 2 == 0 ? inRun : 1f - inRun;
		}

		// The curve is read over its own time span, from its first key to its last.
		private static float Curve(AnimationCurve curve, float x)
		{
			Keyframe[] keys = curve != null ? curve.keys : null;
			if (keys == null || keys.Length == 0)
			{
				return x;
			}
			// Progress is mapped from the first key's time here, while the library's curve eases
			// map it from time 0 to the last key's time, so the two differ when the first key is
			// not at 0.
			float first = keys[0].time;
			float last = keys[keys.Length - 1].time;
			return curve.Evaluate(first + (last - first) * x);
		}
	}
}
