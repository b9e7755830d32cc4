/*
 * Holds one FlowerUI in a UI slot and marks the slot taken once a flower is set. Flowers move
 * between slots in two ways: reparented and tweened to the new slot's position, or faded out and
 * then snapped into the target slot and cleared when the fade completes.
 */
using DG.Tweening;
using UnityEngine;
namespace Quests.FlowersInternal
{
    public class FlowerUISlot : MonoBehaviour
    {
        public bool isFree { get { return _isFree; } }
        public FlowerUI flower { get { return _flower; } }

        [SerializeField] private FlowerUI _flower;

        /// <summary>
        /// Cached in Awake, so the take methods need Awake to have run first.
        /// </summary>
        private Transform _transform;
        private bool _isFree = true;

        private void Awake()
        {
            _transform = transform;
        }

        public void AddFlower(Sprite sprite, FlowersQuest.Color color)
        {
            _flower.Set(sprite, color);
            _isFree = false;
        }

        public void FadeFlower(FlowerUISlot lastSlot, float duration)
        {
            // The local keeps the callback on the same flower object even if this slot's reference
            // is replaced during the fade.
            var flower = this.flower;
            flower.Fade(() => lastSlot.TakeFadedFlower(flower), duration);
        }

        public void TakeFlower(FlowerUI flower, float duration)
        {
            _flower = flower;
            var flowerTransform = flower.transform;
            // Reparenting keeps the world position, so the tween starts where the flower was and
            // ends at this slot over duration seconds.
            flowerTransform.SetParent(_transform);
            flowerTransform.DOMove(_transform.position, duration);
        }

        public void TakeFadedFlower(FlowerUI flower)
        {
            _flower = flower;
            var flowerTransform = flower.transform;
            flowerTransform.SetParent(_transform);
            // Snaps to the slot centre with no animation before clearing.
            flowerTransform.localPosition = Vector3.zero;
            flower.Clear();
        }
    }
}
