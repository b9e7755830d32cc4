/*
 * Flies an object along a short scripted route using DOTween. Arrive plays its sound, places it at
 * the appear point and flies it to the arrival point, and MoveToMeteoritePoint redirects it to the
 * meteorite point. On reaching either point, the object is parented to that point and loops
 * through the PositionHelper positions in local space, with each leg starting the next when it
 * completes. When the manager raises onChallengeStarted, the object flies to the away point and
 * deactivates its GameObject.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class RME_Spoloh : MonoBehaviour {
    #region Constants
    private const float kFlyAroundMeteorDuration = 3;
    #endregion

    #region Non-public fields
    [Header("Audio")]
    [SerializeField] private AudioSource _audioSource = null;

    [Header("References")]
    [SerializeField] private Transform _spolohTransform = null;

    [Header("Points")]
    [SerializeField] private Transform _arrivalPoint = null;
    [SerializeField] private Transform _appearPoint = null;
    [SerializeField] private Transform _meteoritePoint = null;
    [SerializeField] private Transform _awayPoint = null;

    [SerializeField] private PositionHelper _posHelper = null;

    [SerializeField] private float _speed = 0.5f;
    [SerializeField] private float _trajectorySpeed = 0.1f;

    [Header("Trajectory")]
    [SerializeField] private float _trajectoryWidth = 1.0f;

    /// <summary>
    /// Captured once in Awake. FlyTrajectory scales each entry by _trajectoryWidth to get a local
    /// target around the current parent.
    /// </summary>
    private Vector3[] _positions = null;
    private int _positionID = 0;

    private Tween _moveTween = null;
    #endregion

    #region Public properties
    public Transform spolohTransform {
        get { return _spolohTransform; }
    }
    #endregion

    #region Unity lifecycle
    private void Awake() {
        CaptureTrajectoryPositions();
        Subscirbe();
    }

    private void OnDestroy() {
        Unsubscribe();
    }
    #endregion

    #region Non-public methods
    private void Subscirbe() {
        UnitySemiSingleton<RME_Manager>.I.onChallengeStarted += OnChallengeStarted;
    }

    private void Unsubscribe() {
        // The manager may already be gone during teardown, so the handler is removed only while it
        // still exists.
        if (!UnitySemiSingleton<RME_Manager>.isDestroyed) {
            UnitySemiSingleton<RME_Manager>.I.onChallengeStarted -= OnChallengeStarted;
        }
    }

    private void OnChallengeStarted() {
        MoveAway();
    }
    #endregion

    #region Public methods
    public void Arrive() {
        _audioSource.Play();

        _spolohTransform.localPosition = _appearPoint.localPosition;
        MoveToArrivalPoint();
    }
    #endregion

    #region Non-public methods
    private void CaptureTrajectoryPositions() {
        _positions = _posHelper.all;
    }

    private void MoveToArrivalPoint() {
        _moveTween = MoveToPosition(_arrivalPoint.position, _speed, false, () => {
            FlyAroundPoint(_arrivalPoint);
        });
    }

    public void MoveToMeteoritePoint() {
        _moveTween.KillSafe();
        _moveTween = MoveToPosition(_meteoritePoint.position, _speed, false, () => FlyAroundPoint(_meteoritePoint));
    }

    private void MoveAway() {
        _moveTween.KillSafe();
        MoveToPosition(_awayPoint.position, _speed, false, OnMoveAwayComplete);
    }

    private void FlyTrajectory() {
        // The index wraps around. With 4 positions it runs 1, 2, 3, 0, 1, and the first leg
        // targets index 1 because _positionID starts at 0.
        _positionID = (_positionID + 1) % _positions.Length;

        Vector3 point = _positions[_positionID];
        Vector3 target = new Vector3(point.x * _trajectoryWidth, point.y * _trajectoryWidth);

        _moveTween = MoveToPosition(target, _trajectorySpeed, true, FlyTrajectory);
    }

    private Tween MoveToPosition(Vector3 targetPos, float speed, bool isLocal, TweenCallback onComplete) {
        // Duration is distance divided by speed, which gives a constant rate: 2 units at speed 0.5
        // takes 4 seconds. Local or world positions are measured to match the tween type.
        float duration = Vector3.Distance(targetPos, isLocal ? _spolohTransform.localPosition : _spolohTransform.position) / speed;

        Tween tween = isLocal
            ? _spolohTransform.DOLocalMove(targetPos, duration)
            : _spolohTransform.DOMove(targetPos, duration);

        tween
            .OnComplete(onComplete)
            .SetEase(Ease.Linear);

        return tween;
    }

    private void FlyAroundPoint(Transform flyPoint) {
        // Parenting first makes the local trajectory targets relative to the fly point.
        _spolohTransform.SetParent(flyPoint);
        FlyTrajectory();
    }

    private void OnMoveAwayComplete() {
        gameObject.SetActive(false);
    }
    #endregion
}
