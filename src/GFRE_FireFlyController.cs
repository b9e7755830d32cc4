/*
 * Moves this object toward a navigator transform each frame after Init, easing its local position
 * by a frame-rate-independent fraction, and drives a dance flag on its animator.
 */
using UnityEngine;

public class GFRE_FireFlyController : MonoBehaviour
{
    [SerializeField] private Animator _animator;

    private bool _isMoving;
    private Transform _navigator;
    private Transform _follower;

    public float moveSpeed { get; set; }

    private static readonly int kDanceBoolHash = Animator.StringToHash("IsDancing");

    private void LateUpdate()
    {
        Move();
    }

    void Move()
    {
        // Before Init both transforms are unset, so this guard keeps Move from touching them.
        if (!_isMoving)
        {
            return;
        }

        var currentPosition = _follower.localPosition;
        var targetPosition = _navigator.localPosition;
        
        // moveSpeed is the share of distance still left after one second; e.g. 0.01 at deltaTime
        // 0.016 gives percent about 0.071.
        var percent = 1.0f - Mathf.Pow(moveSpeed, Time.deltaTime);
        _follower.localPosition = Vector3.Lerp(currentPosition, targetPosition, percent);
    }

    public void Init(Vector3 startPosition, Transform navigator)
    {
        _navigator = navigator;

        // follower is this transform
        _follower = this.transform;
        _follower.position = startPosition;

        _isMoving = true;
    }

    public void ToggleDance(bool state)
    {
        if (isActiveAndEnabled)
            _animator.SetBool(kDanceBoolHash, state);
    }

    public void Disable()
    {
        this.gameObject.SetActive(false);
    }
}
