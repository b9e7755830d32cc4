/*
 * Flies a spirit in a straight line to the repair box, then hands it to
 * InfinityTrajectoryMoveHelper to move along the infinity trajectory there. The speed eases from
 * the straight-line speed to the infinity speed over _adaptInfinityDuration. The helper is given a
 * getter rather than a value, so it reads the speed as the tween changes it.
 */
using BitStrap;
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class SWL_ArrivalCarSpirit : MonoBehaviour
    {
        [SerializeField] private Vector2 _infinityScale = new Vector2(0.2f, 0.2f);
        [SerializeField] [NormalizedRange] private float _initInfinityPhase = 0.75f;

        [SerializeField] private float _adaptInfinityDuration = 1.5f;
        [SerializeField] private float _infinitySpeed = 0.3f;
        [SerializeField] private float _straightSpeed = 0.3f;

        [SerializeField] private AudioSource _source;
        [SerializeField] private Transform _repairBoxPoint;

        private float _adaptingInfinitySpeed;
        private InfinityTrajectoryMoveHelper _moveHelper;


        public void Disable()
        {
            gameObject.SetActive(false);
            _moveHelper.Stop();
        }

        public void FlyToRepairBox()
        {
            // Each flight gets a fresh helper, and that helper is the one Disable later stops.
            _moveHelper = new InfinityTrajectoryMoveHelper();
            gameObject.SetActive(true);
            _source.Play();

            var targetPos = _repairBoxPoint.localPosition;
            var direction = targetPos - transform.localPosition;
            // The duration is distance over speed, so the flight keeps a constant speed: 0.6 units
            // at 0.3 per second takes 2 seconds.
            var moveDuration = direction.magnitude / _straightSpeed;

            transform.DOLocalMove(targetPos, moveDuration)
                .SetEase(Ease.Linear)
                .OnComplete(OnComplete);
        }

        private void OnComplete()
        {
            AdaptInfinitySpeed();
            FlyAlongInfinity();
        }

        private void AdaptInfinitySpeed()
        {
            // Starting from _straightSpeed makes the hand-over continuous; with both defaults at
            // 0.3, the tween changes nothing.
            _adaptingInfinitySpeed = _straightSpeed;
            DOTween.To(() => _adaptingInfinitySpeed, x => _adaptingInfinitySpeed = x, _infinitySpeed, _adaptInfinityDuration);
        }

        private void FlyAlongInfinity()
        {
            _moveHelper.Move(this, transform, _infinityScale.x, _infinityScale.y, _initInfinityPhase, () => _adaptingInfinitySpeed);
        }
    }
}
