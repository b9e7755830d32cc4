/*
 * Brings one stranger in: WalkIn shows it at a large scale, moves and shrinks it toward the hang
 * point at the same time, then sets the IsHanging trigger. An Animator event can later set Idle.
 */
using UnityEngine;
using DG.Tweening;

public class SWE_Stranger : MonoBehaviour
{
    private static readonly int kHangStateHash = Animator.StringToHash("IsHanging");
    private static readonly int kIdleStateHash = Animator.StringToHash("Idle");

    [SerializeField]
    private Transform _hangPos = default;
    [SerializeField]
    private Transform _strangerTransform = default;
    [SerializeField]
    private Animator _animator = default;

    [SerializeField]
    private float _speed = 0.1f;

    [SerializeField]
    private Vector3 _startScale = new Vector3(5f, 5f, 1f);

    [SerializeField]
    private Vector3 _hangInScale = new Vector3(2f, 2f, 1f);

    public void WalkIn()
    {
        _strangerTransform.gameObject.SetActive(true);
        _strangerTransform.localScale = _startScale;

        // Both tweens share this duration, so they end together; a 2D distance of 1 at the default
        // speed of 0.1 takes 10 seconds.
        float time = Vector2.Distance(_strangerTransform.position, _hangPos.position) / _speed;
        var moveTween = _strangerTransform.DOMove(_hangPos.position, time);
        var scaleTween = _strangerTransform.DOScale(_hangInScale, time);
        DOTween.Sequence().Insert(0, moveTween).Insert(0, scaleTween).SetEase(Ease.Linear).OnComplete(Hang);
    }

    private void Hang() => _animator.SetTrigger(kHangStateHash);

    /// <summary>
    /// Animator event.
    /// </summary>
    public void Idle()
    {
        // SWE_StrangerManager calls this for every stranger, so the check skips those whose
        // Animator is not active and enabled.
        if(_animator.isActiveAndEnabled)
        _animator.SetTrigger(kIdleStateHash);
    }
}
