/*
 * Draws the smoothed samples with a LineRenderer, using the inspector reference or else the one on
 * this object, and sets positionCount before writing the positions.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(LineRenderer))]
public class SplineLineRenderer : BaseSplineLineSmoother<Transform>
{
	[SerializeField, Optional]
	private LineRenderer _lineRenderer = null;

	public LineRenderer lineRenderer
	{
		get { return _lineRenderer; }
	}
	
	protected override void Awake()
	{
		base.Awake();

		// base.Awake may already have drawn through PostInit; without an inspector reference, the
		// null check in SetPointsToRenderer skipped that first draw.
		if (!_lineRenderer)
		{
			_lineRenderer = GetComponent<LineRenderer>();
		}
	}

	protected override void SetPointsToRenderer()
	{
		var points = SmoothLine();
		if (null != _lineRenderer)
		{
			_lineRenderer.positionCount = points.Length;
			_lineRenderer.SetPositions(points);
		}
	}
}
