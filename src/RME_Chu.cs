/*
 * Moves RME_Chu along the ground in two legs, first from the appear point to the arrival point and
 * later to the challenge point, snapping it to the surface on every tween update. Arriving sets a
 * flag that the nested Wait yield instruction polls, so RME_Manager's coroutine can pause until
 * the character is in place.
 */
using DG.Tweening;
using UnityEngine;

public class RME_Chu : REV_BaseChuManager
{
    [Header("Points")]
    [SerializeField] private Transform _appearPoint;
    [SerializeField] private Transform _arrivalPoint;
    [SerializeField] private Transform _challengePoint;

    private Wait _wait;
    private bool _isArrive;

    protected RME_Chu()
    {
        _wait = new Wait(this);
    }

    public Wait wait => _wait;

    public void Arrive()
    {
        _chuTransform.localPosition = _appearPoint.localPosition;

        MoveLocalX(_arrivalPoint.position.x, OnArrivalMoveComplete)
            .OnUpdate(PlaceOnGround);
    }

    public void MoveToChallengePoint()
    {
        MoveLocalX(_challengePoint.position.x, OnChallengeMoveComplete)
            .OnUpdate(PlaceOnGround);
    }

    /// <summary>
    /// When sampling fails the position is left unchanged, so the character keeps its last grounded
    /// height.
    /// </summary>
    private void PlaceOnGround()
    {
        Vector2 position = _chuTransform.localPosition;

        if (SurfaceHelper.Sample(ref position))
        {
            _chuTransform.localPosition = position;
        }
    }

    public void OnDialogueFinished() => MoveToChallengePoint();

    private void OnChallengeMoveComplete()
    {
        Flip();
        Turn();
    }

    private void OnArrivalMoveComplete()
    {
        Look();
        _isArrive = true;
    }

    public class Wait : CustomYieldInstruction
    {
        private RME_Chu _owner;

        public Wait(RME_Chu owner) => _owner = owner;

        /// <summary>
        /// _isArrive is never reset, so any later wait ends at once.
        /// </summary>
        public override bool keepWaiting => !_owner._isArrive;
    }
}
