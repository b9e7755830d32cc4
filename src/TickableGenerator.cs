/*
 * Base for generators advanced by moments rather than frames. Tick shifts each moment by the
 * subclass's momentOffset before Tack sees it, and then records it. State points switch the
 * generator on or off once the moment passes their x position.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class TickableGenerator :
    MonoBehaviour, ITickableGenerator
{
    private const int kDefaultStatePointsCapacity = 16;
    protected List<StatePoint> _statePoints =
        new List<StatePoint>(kDefaultStatePointsCapacity);

    protected bool _state = true;
    protected float _prevMoment;

    protected abstract float momentOffset { get; }

    protected abstract void Tack(float moment);

    public virtual void Init() { }

    public void Tick(float moment)
    {
        moment += momentOffset;
        Tack(moment);
        _prevMoment = moment;
    }

    public void AddStatePoint(Transform point, bool firstTimeOnly)
    {
        // The firstTimeOnly argument becomes the state the point sets.
        var statePoint = new StatePoint(point, firstTimeOnly);
        _statePoints.Add(statePoint);
    }

    /// <summary>
    /// Points apply in list order, so they must be added by increasing x. The last passed point
    /// sets _state, and every point up to it is removed so each one applies once.
    /// </summary>
    protected void UpdateStateToggling(float moment)
    {
        int n = _statePoints.Count;
        for (int i = 0; i < n; i++)
        {
            var statePoint = _statePoints[i];
            if (moment >= statePoint.point.position.x)
            {
                // Example: points at x 5 (off) and 10 (on) with moment 7 set _state to false and
                // remove only the first point.
                _state = statePoint.state;
            }
        }
        for (int i = n - 1; i >= 0; i--)
        {
            var statePoint = _statePoints[i];
            if (moment >= statePoint.point.position.x)
            {
                _statePoints.RemoveRange(0, i + 1);
                break;
            }
        }
    }

    protected struct StatePoint
    {
        public Transform point;
        public bool state;

        public StatePoint(Transform point, bool state)
        {
            this.point = point;
            this.state = state;
        }
    }
}
