/*
 * Keeps this object moving between randomly picked positions at constant speed, reusing one tween
 * that restarts from the previous target whenever it completes; disabling kills it.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class Navigator : MonoBehaviour
{
    protected float _moveSpeed;
    protected Transform _transform;
    private int _maxIndex;
    private int _minIndex;
    private int _lastIndex;
    private Tweener _tweener;
    private Vector3 _lastPosition;
    private Vector3[] _positions;

    protected void OnEnable()
    {
        // Only resumes when a tween was already made and isn't playing, so enabling before Init
        // does nothing.
        if (_tweener != null && _tweener.IsPlaying() == false)
        {
            Move();
        }
    }
    protected void OnDisable()
    {
        TweenUtility.KillSafe(_tweener);
    }
    public void Init(float moveSpeed, Vector3[] positions)
    {
        _moveSpeed = moveSpeed;
        _positions = positions;
        _maxIndex = positions.Length;
        _minIndex = 0;
        _lastIndex = 0;
        _transform = transform;
        Move();
    }
    private void Move()
    {
        Vector3 nextPoint = GetNextPoint();
        float duration = GetDuration(nextPoint);
        _tweener = _transform.DOLocalMove(nextPoint, duration);
        _tweener.OnComplete(OnMoveComplete);
        _lastPosition = nextPoint;
    }
    private Vector3 GetNextPoint()
    {
        _lastIndex = RandomUtility.RandomExcept(_minIndex, _maxIndex, _lastIndex);
        return _positions[_lastIndex];
    }
    private float GetDuration(Vector2 position)
    {
        // Measured from the previous target, not the live position; e.g. 4 units at speed 2 gives
        // 2 seconds.
        return Vector2.Distance(position, _lastPosition) / _moveSpeed;
    }
    protected virtual void OnMoveComplete()
    {
        Vector3 nextPoint = GetNextPoint();
        float duration = GetDuration(nextPoint);
        // The same tweener is reused; _lastPosition still holds the point just reached, which
        // becomes the new start.
        _tweener.ChangeValues(_lastPosition, nextPoint, duration).Restart();
        _lastPosition = nextPoint;
    }
}
