/*
 * Walks the character from its appear point to the xylophone and tells the game manager when it
 * arrives, then switches between idle and dancing animations on request.
 */
using DG.Tweening;
using UnityEngine;

public class GFRE_ChuManager : REV_BaseChuManager
{
    [Header("Points")]
    [SerializeField] private Transform _appearPoint;
    [SerializeField] private Transform _xyloPoint;

    private GFRE_ChuState _state;

    private static readonly int kIsWalkingTriggerHash = Animator.StringToHash("IsWalking");
    private static readonly int kIsDancingTriggerHash = Animator.StringToHash("IsDancing");

    public void SetState(GFRE_ChuState state)
    {
        // Repeated requests for the same state are ignored, so animator triggers fire only on a
        // change.
        if (_state == state)
        {
            return;
        }

        _state = state;

        switch (state)
        {
            case GFRE_ChuState.Idle:
                Idle();
                break;
            case GFRE_ChuState.Dance:
                Dance();
                break;
        }
    }

    public void Arrive()
    {
        // The character starts at the appear point. The walk then tweens only x to the xylophone's
        // x, and OnChuArrive runs when the tween finishes.
        _chuTransform.position = _appearPoint.position;

        // Walking to the point.
        MoveLocalX(_xyloPoint.position.x, OnChuArrive, 0f, Ease.Linear);
        _animator.SetTrigger(kIsWalkingTriggerHash);
    }

    private void OnChuArrive()
    {
        SetState(GFRE_ChuState.Idle);

        GFRE_Manager.I.ChuArrived();
    }

    private void Dance()
    {
        _animator.SetTrigger(kIsDancingTriggerHash);
    }
}
