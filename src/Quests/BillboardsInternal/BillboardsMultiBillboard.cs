/*
 * A billboard whose animator starts in one of six transition states at a random point. Spawn
 * places it, plays a random active state at a normalized time drawn from _playTimeRange and sets
 * the Speed parameter to 0. Activate then sets Speed to a random value from _playSpeedRange.
 * OnPush puts the animator back in its Empty state before the object is deactivated.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Quests.BillboardsInternal
{
    public class BillboardsMultiBillboard : BillboardsBaseBillboard
    {
        /// <summary>
        /// The range is limited to 0–1 because it is used as a normalized animation time. The
        /// default 0.25–0.5 starts the transition between a quarter and halfway through.
        /// </summary>
        [SerializeField]
        [MinMaxRange(0.0f, 1.0f)]   private FloatRange _playTimeRange = new FloatRange(0.25f, 0.5f);
        [SerializeField]            private FloatRange _playSpeedRange = new FloatRange(0.9f, 1.1f);

        private static readonly int kSpeedFloathash = Animator.StringToHash("Speed");

        // Идентификаторы состояния анимации Animator'а - начинаем пустыми
        static private int kEmptyStateHash = Animator.StringToHash("Empty");
        static private int kDDRMStateHash = Animator.StringToHash("DD-RM");
        static private int kDDWFStateHash = Animator.StringToHash("DD-WF");
        static private int kWFDDStateHash = Animator.StringToHash("WF-DD");
        static private int kWFRMStateHash = Animator.StringToHash("WF-RM");
        static private int kRMDDStateHash = Animator.StringToHash("RM-DD");
        static private int kRMWFStateHash = Animator.StringToHash("RM-WF");
        static private int[] kActiveStateHashs = new int[]
        {
            kDDRMStateHash,
            kDDWFStateHash,
            kWFDDStateHash,
            kWFRMStateHash,
            kRMDDStateHash,
            kRMWFStateHash,
        };


        public override void Spawn(Vector2 point)
        {
            base.Spawn(point);
            SetRandomTransition();
        }

        public override void OnPush()
        {
            // The reset runs while the object is still active, before base.OnPush deactivates it.
            _animator.PlayDefaults(kEmptyStateHash);
            base.OnPush();
        }

        public override void Activate(bool immediately = false)
        {
            float value = _playSpeedRange.Random();
            // Each activation draws a new speed, between 0.9 and 1.1 with the default range.
            _animator.SetFloat(kSpeedFloathash, value);
        }

        /// <summary>
        /// Случайный переход - смещение на случайную долю анимации
        /// </summary>
        private void SetRandomTransition()
        {
            // Случайное положение для анимации перехода относиетльно нормализованного времени
            float normalizedTime = _playTimeRange.Random();

            // Случайное начальное состояние из активных
            int randomState = IListUtility.Random(kActiveStateHashs);

            // Перемещение на случайное положение в анимации и его остановка
            _animator.Play(randomState, -1, normalizedTime);
            _animator.SetFloat(kSpeedFloathash, 0.0f);
        }
    }
}
