// Stand-in for the library's path tweening: linear or Catmull-Rom paths travelled at constant speed.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Core.PathCore
{
	public class Path
	{
		internal readonly Vector3[] wps;
		internal readonly int subdivisionsXSegment;
		// Points of the full path (start position first) and the sampled polyline with cumulative lengths.
		private Vector3[] points;
		private PathType type;
		private List<Vector3> samples;
		private List<float> sampleLengths;
		private float[] waypointLengths;

		internal Path(Vector3[] waypoints, int subdivisionsXSegment)
		{
			this.wps = waypoints;
			this.subdivisionsXSegment = Math.Max(1, subdivisionsXSegment);
		}

		internal float length
		{
			get { return this.sampleLengths[this.sampleLengths.Count - 1]; }
		}

		// Builds the travelled path from the start position through the waypoints (and back when closed).
		internal static Path Build(Vector3 start, Path source, PathOptions options)
		{
			List<Vector3> list = new List<Vector3>();
			list.Add(start);
			list.AddRange(source.wps);
			if (options.isClosedPath)
			{
				list.Add(start);
			}
			Path path = new Path(source.wps, source.subdivisionsXSegment);
			path.points = list.ToArray();
			path.type = options.pathType;
			path.Sample(options.isClosedPath);
			return path;
		}

		private void Sample(bool closed)
		{
			int segmentCount = this.points.Length - 1;
			int subdivisions = this.type == PathType.Linear ? 1 : this.subdivisionsXSegment;
			this.samples = new List<Vector3>();
			this.sampleLengths = new List<float>();
			this.waypointLengths = new float[this.points.Length];
			this.samples.Add(this.points[0]);
			this.sampleLengths.Add(0f);
			for (int segment = 0; segment < segmentCount; segment++)
			{
				for (int step = 1; step <= subdivisions; step++)
				{
					Vector3 point = this.PointOnSegment(segment, (float)step / subdivisions, closed);
					float total = this.sampleLengths[this.sampleLengths.Count - 1] + Vector3.Distance(this.samples[this.samples.Count - 1], point);
					this.samples.Add(point);
					this.sampleLengths.Add(total);
				}
				this.waypointLengths[segment + 1] = this.sampleLengths[this.sampleLengths.Count - 1];
			}
		}

		private Vector3 PointOnSegment(int segment, float k, bool closed)
		{
			Vector3 p1 = this.points[segment];
			Vector3 p2 = this.points[segment + 1];
			if (this.type == PathType.Linear)
			{
				return p1 + (p2 - p1) * k;
			}
			int last = this.points.Length - 1;
			Vector3 p0;
			Vector3 p3;
			if (segment > 0)
			{
				p0 = this.points[segment - 1];
			}
			else
			{
				p0 = closed ? this.points[last - 1] : p1;
			}
			if (segment + 2 <= last)
			{
				p3 = this.points[segment + 2];
			}
			else
			{
				p3 = closed ? this.points[1] : p2;
			}
			float k2 = k * k;
			float k3 = k2 * k;
			return 0.5f * ((2f * p1) + (p2 - p0) * k + (2f * p0 - 5f * p1 + 4f * p2 - p3) * k2 + (3f * p1 - p0 - 3f * p2 + p3) * k3);
		}

		// Point at the given fraction of the path length.
		internal Vector3 GetPoint(float percentage)
		{
			float total = this.length;
			if (total <= 0f)
			{
				return this.samples[0];
			}
			float wanted = Mathf.Clamp01(percentage) * total;
			int high = this.sampleLengths.BinarySearch(wanted);
			if (high >= 0)
			{
				return this.samples[high];
			}
			high = ~high;
			if (high >= this.samples.Count)
			{
				return this.samples[this.samples.Count - 1];
			}
			int low = high - 1;
			float span = this.sampleLengths[high] - this.sampleLengths[low];
			float k = span > 0f ? (wanted - this.sampleLengths[low]) / span : 0f;
			return this.samples[low] + (this.samples[high] - this.samples[low]) * k;
		}

		// Fraction of the path length at which the given point of the path (0 is the start position) is reached.
		internal float WaypointPercentage(int index)
		{
			float total = this.length;
			if (total <= 0f)
			{
				return 0f;
			}
			index = Math.Max(0, Math.Min(this.waypointLengths.Length - 1, index));
			return this.waypointLengths[index] / total;
		}
	}
}

namespace DG.Tweening.Plugins
{
	internal sealed class PathPlugin : ABSTweenPlugin<Vector3, Path, PathOptions>
	{
		internal static readonly PathPlugin Instance = new PathPlugin();

		public override Path ConvertToStartValue(TweenerCore<Vector3, Path, PathOptions> t, Vector3 value)
		{
			return Path.Build(value, t.endValue, t.plugOptions);
		}

		public override void SetChangeValue(TweenerCore<Vector3, Path, PathOptions> t)
		{
			t.changeValue = t.startValue;
		}

		public override void EvaluateAndApply(PathOptions options, Tween t, bool isRelative, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float elapsed, Path startValue, Path changeValue, float duration, bool usingInversePosition, UpdateNotice updateNotice)
		{
			// Only the position is set here: options, isRelative and updateNotice are ignored. The
			// library's path plugin also applies axis locks, orientation and waypoint-change
			// callbacks.
			float k = EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
			setter(changeValue.GetPoint(k));
		}
	}
}
