/*
 * Turns a set of point transforms into a smooth polyline in this object's local space. Point
 * positions become keys on two AnimationCurves, one for x and one for y, with the point index as
 * time, and their tangents are smoothed. SmoothLine then samples both curves in steps of about
 * _lineSegmentSize between neighbouring points. Points come from the children of _pointsRoot
 * (captured in Awake, OnValidate and, in edit mode, on a child-count change) or from SetPoints.
 * Preinit must run first, since it allocates the arrays and sets _isInited. LateUpdate redraws
 * only when a point transform reports a change.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public abstract class BaseSplineLineSmoother<T> : MonoBehaviour where T : Transform
{
	/// <summary>
	/// key is the point's index and also its curve time.
	/// </summary>
	public class KeyPoint
	{
		private static readonly Vector3 kDefaultPosition = Vector3.zero;
	
		public Vector3	position;
		public int		key;

		public KeyPoint(int key)
		{
			this.key	= key;
			position	= kDefaultPosition;
		}
	}

	const float kSegmentCountFactor = 1f;

	/// <summary>
	/// Sample spacing, so a span of length d gets ceil(d / size) segments.
	/// </summary>
	[SerializeField]
	protected float _lineSegmentSize = 0.15f;

	/// <summary>
	/// Weight passed to SmoothTangents for every key on both curves.
	/// </summary>
	[SerializeField, Range(-1f, 1f)]
	protected float _smoothWeight;

	[SerializeField, Optional]
	protected T _pointsRoot	= null;

	[SerializeField]
	protected bool _autoCapturePoints = true;
	
	public T pointsRoot
	{
		get { return _pointsRoot; }
	}

	protected Transform _transform	= null;
	protected bool 		_isInited	= false;
	
	protected T[] _points 	= null;
	
    protected KeyPoint[] _keyPoints = null;
	protected List<Vector3> _segments = null;
    
    protected AnimationCurve _xCurve = new AnimationCurve();
    protected AnimationCurve _yCurve = new AnimationCurve();

	protected float _totalLength = 0f;
	/// <summary>
	/// Starts at -1, which no real child count matches, so the first edit-mode check recaptures.
	/// </summary>
	private int _prevChildCount = -1;

	public float totalLength
	{
		get { return _totalLength; }
	}

	public bool autoCapturePoint
	{
		get { return _autoCapturePoints; }
		set { _autoCapturePoints = value; }
	}

	protected abstract void SetPointsToRenderer();

    protected virtual void Awake()
    {
		CaptureComponents();
		CapturePoints();
    }

    protected virtual void LateUpdate()
    {
        // While playing, owners that add points under the root hand them over through SetPoints.
        if(_autoCapturePoints && false == Application.isPlaying)
        {
            CheckHierarchyChange();
        }

        if(false == _isInited)
        {
            return;
        }
    	
        if(UpdatePositions())
        {
            SetPointsToRenderer();
        }
    }

    protected virtual void OnValidate()
    {
		CaptureComponents();
		CapturePoints();
		PostInit();
    }

	/// <summary>
	/// Rewrites every key and redraws even when no transform reports a change.
	/// </summary>
	public void ForceUpdate()
	{
        if(UpdatePositions(true))
        {
            SetPointsToRenderer();
        }
	}

	public void SetPoints(IList<T> points)
	{
		int count = points.Count;
		// Preinit reallocates everything, so the new list may differ in length from the old one.
		Preinit(count);

		for (int i = 0; i < count; ++i)
		{
			_points[i]		= points[i];
			_keyPoints[i]	= new KeyPoint(i);
		}
		
		PostInit();
	}

	private void Preinit(int count)
	{
		_xCurve.keys	= new Keyframe[count];
		_yCurve.keys	= new Keyframe[count];

		// Capacity example: 10 points with size 0.15 gives ceil(10 * 1 / max(1, 0.15)) = 10.
		var capacity	= Mathf.CeilToInt(count * kSegmentCountFactor / Mathf.Max(kSegmentCountFactor, _lineSegmentSize));
		_segments		= new List<Vector3>(capacity);

		_points			= new T[count];
		_keyPoints		= new KeyPoint[count];

		_isInited	= true;
	}
	
	// _lineSegmentSize is distance
	// interpolant (t) is offset in distance
	protected Vector3[] SmoothLine()
	{
		_totalLength = 0f;

		_segments.Clear();

		var count = _keyPoints.Length;
		// Span i is sampled from curve time i to i+1 inclusive, so each joint point is added
		// twice, once as the end of one span and once as the start of the next.
		for (int i = 0; i < count - 1; ++i)
		{
			var a 			= _keyPoints[i].position;
			var b 			= _keyPoints[i + 1].position;
			var distance 	= Vector3.Distance(a, b);

			_totalLength += distance;

			// A span of 0.4 with size 0.15 gives ceil(2.67) = 3 segments, so samples fall at t =
			// i, i+1/3, i+2/3 and i+1. A zero-length span adds one sample, at t = i.
			var segmentCount	= Mathf.CeilToInt(distance / _lineSegmentSize);
			var segmentSize		= segmentCount > 0 ? 1f / segmentCount : 1f;

			for (int sc = 0; sc <= segmentCount; ++sc)
			{
				var t = segmentSize * sc + i;
				// Only x and y are sampled, so z is always 0.
				var segment = new Vector3(_xCurve.Evaluate(t), _yCurve.Evaluate(t));

				_segments.Add(segment);
			}
		}
		
		return _segments.ToArray();
	}

	private void CheckHierarchyChange()
	{
		if (null == _pointsRoot)
		{
			return;
		}
		
		var childCount 	= _pointsRoot.childCount;
		// Only the child count triggers a recapture; reordering or swapping children at the same
		// count does not.
		var needResync 	= _prevChildCount != childCount;
		
		if (needResync)
		{
			_prevChildCount = childCount;
			CapturePoints();
		}
	}
	
	private void PostInit()
	{
		if (_isInited)
		{
			UpdatePositions(true);
			SetPointsToRenderer();
		}
	}

	private void CapturePoints()
	{
		if (false == _autoCapturePoints || null == _pointsRoot)
		{
			// Auto capture without a root stops LateUpdate's updates, while with auto capture off,
			// points from SetPoints are kept.
			if (_autoCapturePoints && null == _pointsRoot)
			{
				_isInited = false;
			}

			return;
		}

		var childCount 	= _pointsRoot.childCount;
		Preinit(childCount);

		for (int i = 0; i < childCount; ++i)
		{
			// Each child must be a T or this cast throws.
			_points[i]		= (T)_pointsRoot.GetChild(i);
			_keyPoints[i] 	= new KeyPoint(i);
		}
		
		PostInit();
	}
	
	private void SmoothCurveTangents()
	{
		var count = _points.Length;
		for (int i = 0; i < count; ++i)
		{
			_xCurve.SmoothTangents(i, _smoothWeight);
			_yCurve.SmoothTangents(i, _smoothWeight);
		}
	}

	/// <summary>
	/// Returns true only if some point was written, so a forced run returns true whenever there are
	/// points.
	/// </summary>
	private bool UpdatePositions(bool forceUpdate = false)
	{
		if (null == _transform)
		{
			return false;
		}

		bool copiedToCurve	= false;
		bool hasChanged		= false;
		
		var count	= _points.Length;
		// AnimationCurve.keys returns a copy, so the arrays are fetched once, edited and assigned
		// back below.
		Keyframe[] xKeysPreAlloc = null;
		Keyframe[] yKeysPreAlloc = null;

		for (int i = 0; i < count; ++i)
		{
			var point 		= _points[i];
			var keyPoint	= _keyPoints[i];
			
			if (forceUpdate || point.hasChanged)
			{
				if (false == copiedToCurve)
				{
					copiedToCurve = true;
					xKeysPreAlloc = _xCurve.keys;
					yKeysPreAlloc = _yCurve.keys;
				}

				var position 	= point.position;
				position 		= _transform.InverseTransformPoint(position);
				

				keyPoint.position = position;
				
				xKeysPreAlloc[i]	= new Keyframe(i, position.x);
				yKeysPreAlloc[i]	= new Keyframe(i, position.y);
				
				// Resetting the flag makes later frames skip this point until its transform
				// changes again.
				point.hasChanged = false;
				hasChanged = true;
			}
		}

		if(forceUpdate || hasChanged)
		{
			// Keyframe[] (KeyList) Update IF hasChanged
			_xCurve.keys = xKeysPreAlloc;
			_yCurve.keys = yKeysPreAlloc;
			SmoothCurveTangents();
		}

		return hasChanged;
	}

	private void CaptureComponents()
	{
		_transform = transform;		
	}
}
