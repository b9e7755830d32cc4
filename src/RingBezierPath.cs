/*
 * Keeps a path of three-point Bezier curves in a ring buffer, ordered by x, and answers the path's
 * height or next end point at a given x. Sample and GetNextEndPoint find the curve covering x by
 * binary search and cache it, so later queries on the same curve skip the search. Every edit of
 * the buffer clears that cache. PushBack continues the path from the last curve's end point, while
 * ReplaceBack first cuts the path where the new curves start and then appends them there.
 */
using System.Collections.Generic;
using DALRITRO.Collections;
using UnityEngine;

public class RingBezierPath
{
	/// <summary>
	/// Lets a path reference be tested as a condition; false only for null.
	/// </summary>
	public static implicit operator bool(RingBezierPath path)
	{
		return path != null;
	}

	public RingBezierPath(int capacity)
	{
		this._curves = new RingBuffer<BezierCurve>(capacity);
	}

	public bool DiscardAfter(Vector2 point)
	{
		return this.DiscardAfter(point.x);
	}

	/// <summary>
	/// Cuts the path at posX: the curve covering it and every later curve are dropped, and the
	/// piece SplitByX returns is pushed back in their place. With three curves and posX on index 1,
	/// count2 is 2, so two curves go and one piece returns, leaving two. Returns false with nothing
	/// changed when the path is empty or no curve covers posX.
	/// </summary>
	public bool DiscardAfter(float posX)
	{
		int count = this._curves.count;
		if (count <= 0)
		{
			return false;
		}
		int num;
		if (!this.BinarySearch(posX, out num))
		{
			return false;
		}
		BezierCurve curve = this._curves[num];
		int count2 = count - num;
		BezierCurve curve2 = curve.SplitByX(posX);
		this.curves.RemoveBack(count2);
		this.curves.PushBack(curve2);
		this._isCacheValid = false;
		return true;
	}

	public void ReplaceBack(BezierCurve curve)
	{
		// The static one-element array spares allocating a list for a single curve; its slot is
		// overwritten on each call.
		RingBezierPath._singleCurve[0] = curve;
		this.ReplaceBack(RingBezierPath._singleCurve, Vector2.zero);
	}

	public void ReplaceBack(BezierCurve curve, Vector2 offset)
	{
		RingBezierPath._singleCurve[0] = curve;
		this.ReplaceBack(RingBezierPath._singleCurve, offset);
	}

	public void ReplaceBack(IList<BezierCurve> curves)
	{
		this.ReplaceBack(curves, Vector2.zero);
	}

	public void ReplaceBack(IList<BezierCurve> curves, Vector2 offset)
	{
		if (curves.Count < 1)
		{
			return;
		}
		BezierCurve bezierCurve = curves[0];
		// The cut point is the first new curve's start shifted by the same offset the curves get
		// when pushed.
		this.DiscardAfter(bezierCurve.p0 + offset);
		if (this._curves.isEmpty)
		{
			this.PushInternal(curves, offset);
		}
		else
		{
			// On a non-empty path the y offset is the remaining last end point's height, so the
			// new curves join the path instead of using offset's y.
			Vector2 offset2 = new Vector2(offset.x, this._curves.back.p2.y);
			this.PushInternal(curves, offset2);
		}
		this._isCacheValid = false;
	}

	public void PushBack(IList<BezierCurve> curves)
	{
		if (curves.Count < 1)
		{
			return;
		}
		// New curves count their coordinates from the current last end point.
		Vector2 offset = this._curves.back.p2;
		this.PushInternal(curves, offset);
		this._isCacheValid = false;
	}

	/// <summary>
	/// Only x and y are sampled and z is kept. This skips the cache check, though a hit still
	/// refreshes the cache.
	/// </summary>
	public bool Sample(ref Vector3 point)
	{
		Vector2 vector = point;
		bool result = this.SampleInternal(ref vector);
		float z = point.z;
		point = vector;
		point.z = z;
		return result;
	}

	public bool Sample(ref Vector2 point)
	{
		// Fast path: the curve found last still covers this x.
		if (this._isCacheValid && this._cachedCurve.IsInRange(point))
		{
			point.y = this._cachedCurve.SampleByX(point.x);
			return true;
		}
		return this.SampleInternal(ref point);
	}

	public bool GetNextEndPoint(ref Vector2 point)
	{
		if (this._isCacheValid && this._cachedCurve.IsInRange(point))
		{
			point = this._cachedCurve.p2;
			return true;
		}
		return this.GetNextEndPointInternal(ref point);
	}

	private bool SampleInternal(ref Vector2 point)
	{
		// Rejects x before the first start or past the last end, so the search runs only inside
		// the path.
		if (!this.IsInPath(point))
		{
			return false;
		}
		if (this.BinarySearch(point, out this._cachedCurve))
		{
			this._isCacheValid = true;
			this._cachedCurve.SampleByX(ref point);
			return true;
		}
		return false;
	}

	private bool GetNextEndPointInternal(ref Vector2 point)
	{
		if (!this.IsInPath(point))
		{
			return false;
		}
		if (this.BinarySearch(point, out this._cachedCurve))
		{
			this._isCacheValid = true;
			point = this._cachedCurve.p2;
			return true;
		}
		return false;
	}

	private bool BinarySearch(Vector2 point, out BezierCurve curve)
	{
		return this.BinarySearch(point.x, out curve);
	}

	private bool BinarySearch(float posX, out BezierCurve curve)
	{
		int index = -1;
		bool result = this.BinarySearch(posX, out index);
		if (result)
		{
			curve = this._curves[index];
			return result;
		}
		curve = BezierCurve.empty;
		return result;
	}

	/// <summary>
	/// Needs the curves sorted by x. A positive GetInRange moves the search right and a negative
	/// one moves it left. For curves over 0..10, 10..20 and 20..30 with posX 25, index 1 moves the
	/// search right and index 2 matches.
	/// </summary>
	private bool BinarySearch(float posX, out int index)
	{
		int num = 0;
		int num2 = this._curves.count - 1;
		while (num <= num2)
		{
			// Halving the difference rather than the sum keeps the index from overflowing.
			int num3 = num + (num2 - num) / 2;
			BezierCurve bezierCurve = this._curves[num3];
			int inRange = bezierCurve.GetInRange(posX);
			if (inRange == 0)
			{
				index = num3;
				return true;
			}
			if (inRange > 0)
			{
				num = num3 + 1;
			}
			else
			{
				num2 = num3 - 1;
			}
		}
		index = -1;
		return false;
	}

	private void PushInternal(IList<BezierCurve> curves, Vector2 offset)
	{
		int count = curves.Count;
		for (int i = 0; i < count; i++)
		{
			BezierCurve item = curves[i];
			item.p0 += offset;
			item.p1 += offset;
			item.p2 += offset;
			this._curves.PushBack(item);
		}
	}

	private void PushInternal(IList<BezierCurve> curves)
	{
		int count = curves.Count;
		for (int i = 0; i < count; i++)
		{
			BezierCurve item = curves[i];
			this._curves.PushBack(item);
		}
	}

	private bool IsInPath(Vector2 point)
	{
		return !this._curves.isEmpty && RingBezierPath.IsInRange(point, this._curves.front, this._curves.back);
	}

	private static bool IsInRange(Vector2 point, BezierCurve leftCurve, BezierCurve rightCurve)
	{
		float x = point.x;
		float x2 = leftCurve.p0.x;
		float x3 = rightCurve.p2.x;
		return x >= x2 && x <= x3;
	}

	public RingBuffer<BezierCurve> curves
	{
		get
		{
			return this._curves;
		}
	}

	protected static BezierCurve[] _singleCurve = new BezierCurve[1];

	protected RingBuffer<BezierCurve> _curves;

	/// <summary>
	/// The last curve a search found; used only while _isCacheValid is set.
	/// </summary>
	protected BezierCurve _cachedCurve;

	protected bool _isCacheValid;
}
