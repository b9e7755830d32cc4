// Stand-in for the library's built-in value plugins: eased interpolation of floats, vectors, colours and rotations.
using System;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins
{
	internal static class PluginUtility
	{
		// Incremental loops start each loop where the previous one ended.
		internal static int Increments(Tween t)
		{
			// Only the tween's own incremental loops shift the start value here; the library also
			// offsets a tween nested in a sequence that loops incrementally, and this stub does
			// not.
			if (t.loopType != LoopType.Incremental)
			{
				return 0;
			}
			int completed = t.CompletedLoopsCount();
			return t.isComplete ? completed - 1 : completed;
		}
	}

	/// <summary>
	/// Takes no options, so a float tween cannot snap to whole numbers here, unlike the library's
	/// float plugin, whose options include snapping.
	/// </summary>
	internal sealed class FloatPlugin : ABSTweenPlugin<float, float, NoOptions>
	{
		internal static readonly FloatPlugin Instance = new FloatPlugin();

		public override float ConvertToStartValue(TweenerCore<float, float, NoOptions> t, float value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<float, float, NoOptions> t)
		{
			t.changeValue = t.endValue - t.startValue;
		}

		public override void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<float> getter, DOSetter<float> setter, float elapsed, float startValue, float changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			startValue += changeValue * PluginUtility.Increments(t);
			setter(startValue + changeValue * EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod));
		}
	}

	/// <summary>
	/// Of the vector options only snapping is read; the library's vector options also hold an axis
	/// constraint that limits a tween to one axis, which this stub does not have.
	/// </summary>
	internal sealed class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
	{
		internal static readonly Vector2Plugin Instance = new Vector2Plugin();

		public override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<Vector2, Vector2, VectorOptions> t)
		{
			t.changeValue = t.endValue - t.startValue;
		}

		public override void EvaluateAndApply(VectorOptions options, Tween t, bool isRelative, DOGetter<Vector2> getter, DOSetter<Vector2> setter, float elapsed, Vector2 startValue, Vector2 changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			startValue += changeValue * PluginUtility.Increments(t);
			Vector2 value = startValue + changeValue * EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			if (options.snapping)
			{
				value = new Vector2((float)Math.Round(value.x), (float)Math.Round(value.y));
			}
			setter(value);
		}
	}

	internal sealed class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
	{
		internal static readonly Vector3Plugin Instance = new Vector3Plugin();

		public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t)
		{
			t.changeValue = t.endValue - t.startValue;
		}

		public override void EvaluateAndApply(VectorOptions options, Tween t, bool isRelative, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float elapsed, Vector3 startValue, Vector3 changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			startValue += changeValue * PluginUtility.Increments(t);
			Vector3 value = startValue + changeValue * EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			if (options.snapping)
			{
				value = new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z));
			}
			setter(value);
		}
	}

	internal sealed class ColorPlugin : ABSTweenPlugin<Color, Color, NoOptions>
	{
		internal static readonly ColorPlugin Instance = new ColorPlugin();

		public override Color ConvertToStartValue(TweenerCore<Color, Color, NoOptions> t, Color value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<Color, Color, NoOptions> t)
		{
			Color a = t.startValue;
			Color b = t.endValue;
			t.changeValue = new Color(b.r - a.r, b.g - a.g, b.b - a.b, b.a - a.a);
		}

		public override void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<Color> getter, DOSetter<Color> setter, float elapsed, Color startValue, Color changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			float k = PluginUtility.Increments(t) + EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			setter(new Color(startValue.r + changeValue.r * k, startValue.g + changeValue.g * k, startValue.b + changeValue.b * k, startValue.a + changeValue.a * k));
		}
	}

	// Changes the alpha only; the other channels keep their start values.
	internal sealed class AlphaPlugin : ABSTweenPlugin<Color, Color, NoOptions>
	{
		internal static readonly AlphaPlugin Instance = new AlphaPlugin();

		public override Color ConvertToStartValue(TweenerCore<Color, Color, NoOptions> t, Color value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<Color, Color, NoOptions> t)
		{
			t.changeValue = new Color(0f, 0f, 0f, t.endValue.a - t.startValue.a);
		}

		public override void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<Color> getter, DOSetter<Color> setter, float elapsed, Color startValue, Color changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			float k = PluginUtility.Increments(t) + EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			setter(new Color(startValue.r, startValue.g, startValue.b, startValue.a + changeValue.a * k));
		}
	}

	// Spherical interpolation between two rotations along the shorter arc.
	internal sealed class QuaternionPlugin : ABSTweenPlugin<Quaternion, Quaternion, NoOptions>
	{
		internal static readonly QuaternionPlugin Instance = new QuaternionPlugin();

		public override Quaternion ConvertToStartValue(TweenerCore<Quaternion, Quaternion, NoOptions> t, Quaternion value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<Quaternion, Quaternion, NoOptions> t)
		{
			t.changeValue = t.endValue;
		}

		public override void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, float elapsed, Quaternion startValue, Quaternion changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			float k = EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			setter(QuaternionPlugin.Slerp(startValue, changeValue, k));
		}

		internal static Quaternion Slerp(Quaternion a, Quaternion b, float k)
		{
			double dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0.0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			double wa;
			double wb;
			if (dot > 0.9995)
			{
				wa = 1.0 - k;
				wb = k;
			}
			else
			{
				double angle = Math.Acos(Math.Min(1.0, dot));
				double sin = Math.Sin(angle);
				wa = Math.Sin((1.0 - k) * angle) / sin;
				wb = Math.Sin(k * angle) / sin;
			}
			Quaternion q = new Quaternion((float)(wa * a.x + wb * b.x), (float)(wa * a.y + wb * b.y), (float)(wa * a.z + wb * b.z), (float)(wa * a.w + wb * b.w));
			float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return length > 0f ? new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length) : b;
		}
	}

	// Rotation given as euler angles; one instance per rotate mode. Start and change are euler angles.
	internal sealed class RotatePlugin : ABSTweenPlugin<Quaternion, Vector3, NoOptions>
	{
		/// <summary>
		/// Indexed by the rotate mode's value, so it covers only the three modes this stub's enum
		/// defines; the library also has a world-axis-add mode, which this stub lacks.
		/// </summary>
		private static readonly RotatePlugin[] instances = { new RotatePlugin(RotateMode.Fast), new RotatePlugin(RotateMode.FastBeyond360), new RotatePlugin(RotateMode.LocalAxisAdd) };

		private readonly RotateMode mode;

		private RotatePlugin(RotateMode mode)
		{
			this.mode = mode;
		}

		internal static RotatePlugin Get(RotateMode mode)
		{
			return RotatePlugin.instances[(int)mode];
		}

		public override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, NoOptions> t, Quaternion value)
		{
			return value.eulerAngles;
		}

		public override void SetChangeValue(TweenerCore<Quaternion, Vector3, NoOptions> t)
		{
			switch (this.mode)
			{
				case RotateMode.Fast:
					Vector3 delta = t.endValue - t.startValue;
					t.changeValue = new Vector3(RotatePlugin.Shortest(delta.x), RotatePlugin.Shortest(delta.y), RotatePlugin.Shortest(delta.z));
					break;
				case RotateMode.FastBeyond360:
					t.changeValue = t.endValue - t.startValue;
					break;
				default:
					t.changeValue = t.endValue;
					break;
			}
		}

		public override void EvaluateAndApply(NoOptions options, Tween t, bool isRelative, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, float elapsed, Vector3 startValue, Vector3 changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			startValue += changeValue * PluginUtility.Increments(t);
			float k = EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			if (this.mode == RotateMode.LocalAxisAdd)
			{
				setter(Quaternion.Euler(startValue) * Quaternion.Euler(changeValue * k));
			}
			else
			{
				setter(Quaternion.Euler(startValue + changeValue * k));
			}
		}

		// Wraps an angle difference into -180..180.
		private static float Shortest(float angle)
		{
			angle %= 360f;
			if (angle > 180f)
			{
				angle -= 360f;
			}
			else if (angle < -180f)
			{
				angle += 360f;
			}
			return angle;
		}
	}

	// Adds an offset curve through evenly timed waypoints to the start value (punches and shakes).
	internal sealed class OffsetPathPlugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
	{
		private readonly Vector3[] offsets;

		internal OffsetPathPlugin(Vector3[] offsets)
		{
			this.offsets = offsets;
		}

		public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value)
		{
			return value;
		}

		public override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t)
		{
			t.changeValue = Vector3.zero;
		}

		public override void EvaluateAndApply(VectorOptions options, Tween t, bool isRelative, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float elapsed, Vector3 startValue, Vector3 changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			float k = EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			// The curve starts at zero offset, then passes every waypoint.
			int segments = this.offsets.Length;
			// The waypoints share the duration evenly and one ease runs over the whole curve; the
			// library's array tweens instead give each segment its own duration and ease each
			// segment separately.
			float scaled = Mathf.Clamp01(k) * segments;
			int index = Math.Min(segments - 1, (int)Math.Floor(scaled));
			Vector3 from = index == 0 ? Vector3.zero : this.offsets[index - 1];
			Vector3 value = startValue + from + (this.offsets[index] - from) * (scaled - index);
			if (options.snapping)
			{
				value = new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z));
			}
			setter(value);
		}
	}
}
