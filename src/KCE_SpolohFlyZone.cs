/*
 * Loops a transform around a closed path formed by the child points of _trajectoryRoot. It
 * re-parents the transform under the zone and tweens its local position from point to point at a
 * constant speed. Each time the index wraps to zero, a new scale for the whole loop is drawn from
 * _trajectoryWidthRange and one circle is counted. When the count reaches _circles, the last leg's
 * completion stops the zone and runs the callback given to FlyInZone. Every leg is started from
 * the previous leg's OnComplete, so Stop, which kills the current tween, also ends the loop.
 */
using DG.Tweening;
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class KCE_SpolohFlyZone : MonoBehaviour
{
    [SerializeField]
    private FloatRange _trajectoryWidthRange = new FloatRange(1f, 2f);
    [SerializeField]
    private Transform _trajectoryRoot;
    /// <summary>
    /// With the default of int.MaxValue, the circle limit is in practice never reached and the loop
    /// runs until Stop.
    /// </summary>
    [SerializeField]
    private int _circles = int.MaxValue;
    [SerializeField]
    private float _navigatorSpeed = 0.5f;

    /// <summary>
    /// The index starts at 0, so the first FlyTrajectory call replaces this value with a random
    /// width before it is used.
    /// </summary>
    private float _trajectoryWidth = 1.5f;
    private Transform[] _trajectoryPoints;
    private int _trajectoryIndex = 0;
    private Tween _moveTween;
    private Transform _navigator;
    private Action _completeCallback;

    private int _circleCounter = 0;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        GetTrajectoryPoints();
    }

    public void FlyInZone(Transform navigator, float _defaultSpeed)
    {
        _navigator = navigator;
        _navigator.SetParent(transform);
        FlyTrajectory();
    }

    public void FlyInZone(Transform navigator, float _defaultSpeed, Action completeCallback)
    {
        FlyInZone(navigator, _defaultSpeed);
        // Storing the callback after the flight has started is enough, because it is only read
        // when a tween completes, never during this call.
        _completeCallback = completeCallback;
    }

    private void GetTrajectoryPoints()
    {
        var children = _trajectoryRoot.childCount;
        _trajectoryPoints = new Transform[children];

        for (int i = 0; i < children; i++)
        {
            _trajectoryPoints[i] = _trajectoryRoot.GetChild(i);
        }
    }

    private void CompleteFlying()
    {
        Stop();

        if (_completeCallback != null)
        {
            _completeCallback();
        }
    }

    private void FlyTrajectory()
    {
        UpdateTrajectoryWidth();

        // The index is incremented first, then wrapped. With 4 points it goes 0→1, …, 3→0, so the
        // first leg heads to point 1. The root needs at least one child, or the modulo divides by
        // zero.
        _trajectoryIndex = ++ _trajectoryIndex % _trajectoryPoints.Length;

        Vector3 trajectoryPosition = _trajectoryPoints[_trajectoryIndex].localPosition;
        // The point is scaled in x and y and z is dropped. For example, (2, -1) with width 1.5
        // becomes (3, -1.5, 0).
        Vector3 trajectoryPoint = new Vector3(trajectoryPosition.x * _trajectoryWidth, trajectoryPosition.y * _trajectoryWidth);
        MoveToPos(trajectoryPoint, _navigatorSpeed, FlyTrajectory);

        CheckTrajectoryFinish();
    }

    private void MoveToPos(Vector3 targetPos, float speed, TweenCallback onComplete)
    {
        float distance = Vector3.Distance(targetPos, _navigator.localPosition);
        // Duration is distance divided by speed. For example, 3 units at 0.5 gives 6 seconds.
        var moveTime = distance / speed;
        _moveTween = _navigator.DOLocalMove(targetPos, moveTime).SetEase(Ease.Linear).OnComplete(onComplete);
    }

    public void Stop()
    {
        _moveTween.KillSafe(false);
    }

    private void UpdateTrajectoryWidth()
    {
        if (_trajectoryIndex == 0)
        {
            _trajectoryWidth = _trajectoryWidthRange.Random();
        }
    }

    private void CheckTrajectoryFinish()
    {
        if (_trajectoryIndex == 0)
        {
            _circleCounter ++;
        }

        if (_circleCounter == _circles)
        {
            // This replaces the FlyTrajectory completion of the tween just created, so the loop
            // ends after this leg instead of starting another. The counter is reset so a later
            // FlyInZone counts from zero again.
            _moveTween.OnComplete(CompleteFlying);
            _circleCounter = 0;
        }
    }
}
