/*
 * Sends smoothed route samples to the MapRouteLineGraphic on this object. SmoothLine still runs
 * without the graphic, so totalLength stays current.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(MapRouteLineGraphic))]
public class MapRouteSmoother : BaseSplineLineSmoother<RectTransform>
{
	MapRouteLineGraphic _graphic = null;

	protected override void Awake()
	{
		base.Awake();

		_graphic = GetComponent<MapRouteLineGraphic>();
	}

	protected override void SetPointsToRenderer()
	{
		var points = SmoothLine();
		if (null != _graphic)
		{
			_graphic.SetPoints(points);
		}
	}
}
