/*
 * Counts markers down toward a target distance. Markers are sorted by descending distance, and one
 * becomes ready once its distance is at least the distance still remaining.
 */
using System.Linq;
using SC.Math;
using UnityEngine;

public class ReverseDistanceMarkerGenerator : DistanceMarkerGenerator
{
	[SerializeField] private float _targetDistance = 0f;

	public float targetDistance => _targetDistance;

	public float progress
	{
		get
		{
			var distance = enabled ? _prevMoment - _startMoment: 0f;
			return MathExt.InverseLerp(0f, _targetDistance, distance); 
		}
	}

    protected override bool IsReady(float markerDistance, float moment)
    {
		// For example, with a target of 100 and a start of 0, at moment 30 every marker of
		// distance 70 or more is ready.
		return markerDistance >= _targetDistance - moment + _startMoment;
    }

    protected override void SortMarkers()
    {
		_holders = _holders.OrderByDescending(m => m.distance).ToList();
    }
}
