using System.Collections;
using UnityEngine;
using SC.Math;
using DALRITRO.Utilities;

namespace Quests.BlackSlimeInternal
{
    /// <summary>
    /// Bubble that pops once when a collectable taker touches it, reports to the quest and excites
    /// the vehicle's snowface as oil.
    /// </summary>
    public class BlackSlimeBubble : MonoBehaviour, ISnowfaceExciter
    {
        [SerializeField] private Animator _animator;
        [SerializeField] private Collider2D _collider;

        // Идентификаторы анимации
        static private int kIdleStateHash = Animator.StringToHash("Idle");
        static private int kPopTriggerHash = Animator.StringToHash("Pop");

		public SnowfaceType snowfaceType { get { return SnowfaceType.Oil; } }

        private BlackSlimePreset _preset = null;
        private BlackSlimeQuest _owner = null;
        private Transform _transform = null;
        private Coroutine _floatingCoroutine = null;
        private bool _isTaken = false;


#region MonoBehaviour methods
        void OnTriggerEnter2D(Collider2D other)
		{
            // Пузырь может взлетать только один раз, после этого хитбокс выключается
            if (!_isTaken && other.CompareTag("CollectableTaker"))
			{
                BaseCollectableTaker taker = other.GetComponent<BaseCollectableTaker>();
				if (taker != null)
				{
                    // Set before anything else so a second taker collider entering in the same
                    // frame is ignored.
                    _isTaken = true;
                    _owner.Perform();

                    // The collider stays off until Refresh turns it back on at the next quest
                    // start.
                    _collider.enabled = false;
                    _animator.SetTrigger(kPopTriggerHash);

                    taker.vehicle.ExciteSnowface(this);
                }
			}
		}
#endregion /MonoBehaviour methods


        /// <summary>
        /// Инициализация объекта
        /// </summary>
        public void Init(BlackSlimePreset preset, BlackSlimeQuest owner)
        {
            _preset = preset;
            _owner = owner;
            _transform = transform;
        }

        /// <summary>
        /// Очистка объекта
        /// </summary>
        public void Clear()
        {
            // Resets the animator to Idle and stops floating so a reused bubble does not keep
            // moving from the previous run.
            _animator.PlayDefaults(kIdleStateHash);
            CoroutineUtility.StopCoroutineSafe(this, ref _floatingCoroutine);
        }

        /// <summary>
        /// Обновление параметров в начале квеста
        /// </summary>
        public void Refresh(float areaPosition)
        {
            _isTaken = false;
            _collider.enabled = true;

            // Each Refresh starts a new coroutine, so Clear must run between Refreshes or two
            // float loops will fight over the height.
            _floatingCoroutine = StartCoroutine(FloatingCoroutine());
            _transform.ReplaceLocalX(areaPosition);

        }

        /// <summary>
        /// Корутина, реализующая механику "дурацкой плавучки"
        /// </summary>
        private IEnumerator FloatingCoroutine()
		{
            // Сохранение параметров в локальные переменные, чтобы не запрашивать их каждый кадр
            float height = _preset.oilBubbleHeight;
            float floatAmp = _preset.oilBubbleFloatAmp;
            float floatFreq = _preset.oilBubbleFloatFreq;

            // Усиливаем амплитуду в зависимости от высоты
            var heightRange = _preset.oilBubbleHeightRange;
            var floatForceRange = _preset.oilBubbleFloatForceRange;

            // The amplitude factor depends on the bubble height through the two preset ranges, so
            // higher bubbles can swing more.
            float amplifyForce = MathExt.Lerp(height, heightRange, floatForceRange);
            floatAmp *= amplifyForce;

            // Сдвигаем фазу, чтобы bubble изначально плыл в неопределенном направлении, а не с места
            float time = Random.Range(0.0f, Mathf.PI * 2.0f);

            // Runs until Clear stops it or the object is disabled; height is set absolutely each
            // frame, so a stop leaves the last offset.
            do
            {
                // Изменение высоты по синусоиде
                float delta = floatAmp * Mathf.Sin(time * floatFreq);
                _transform.ReplaceLocalY(height + delta);

                // Увеличения времени
                time += Time.deltaTime;

                // Ожидание следующего кадра
                yield return null;
            }
            while (true);
        }
    }
}
