/*
 * Shows collected flowers as a row of seven UI slots, driven by the right and wrong collection
 * events on the shared quest data. The first six slots fill in order, and the seventh starts
 * empty. Once the row is full, each new flower enters through the seventh slot while the other
 * flowers shift toward the first slot and the first one fades out. Flowers that arrive during a
 * shift wait in a queue and are added one per finished shift. When an event reports the quest
 * complete, the flowers in the first six slots rotate and later events are ignored.
 */
using System.Linq;
using System.Collections.Generic;
using Quests.FlowersInternal;
using DALRITRO.Utilities;
using UnityEngine;
using FlowerColor = Quests.FlowersQuest.Color;

namespace Quests
{
    public class FlowersQuestCounter : MonoBehaviour
    {
        [SerializeField]
        private FlowerUISlot _slotPrefab;
        [SerializeField]
        private FlowerUISpriteContainer _spritesContainer;
        [SerializeField]
        private FlowersQuestSharedData _sharedData;

        [Header("Timings")]
        [SerializeField]
        private float _shiftDuration;
        [SerializeField]
        private float _rotateDuration;

        private FlowerUISlot[] _slots;

        private Queue<FlowerColor> _shiftQueue = new Queue<FlowerColor>();

        private int _currentSlotIndex;
        private bool _isQuestComplete;
        private bool _isShifting;

        private void Awake()
        {
            InitSlots();
            Subscribe();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void Subscribe()
        {
            _sharedData.rightFlowerCollected += OnFlowerCollected;
            _sharedData.wrongFlowerCollected += OnWrongFlowerCollected;
        }

        private void Unsubscribe()
        {
            _sharedData.rightFlowerCollected -= OnFlowerCollected;
            _sharedData.wrongFlowerCollected -= OnWrongFlowerCollected;
        }

        private void RotateFlowers()
        {
            int lastIndex = _slots.Length - 1;
            for (int index = 0; index < lastIndex; ++index)
            {
                _slots[index].flower.Rotate(_rotateDuration);
            }
        }

        private void AddExtraFlower(FlowerColor color)
        {
            _isShifting = true;

            FlowerUISlot firstSlot = _slots.First();
            FlowerUISlot lastSlot = _slots.Last();

            Sprite sprite = GetSprite(color);
            // The new flower goes into the last slot first. Then each of the first six slots takes
            // the flower of the slot after it, over _shiftDuration.
            lastSlot.AddFlower(sprite, color);
            firstSlot.FadeFlower(lastSlot, _shiftDuration);

            int shiftableSlotsCount = _slots.Length - 1;
            for (int index = 0; index < shiftableSlotsCount; ++index)
            {
                FlowerUISlot currentSlot = _slots[index];
                FlowerUISlot nextSlot = _slots[index + 1];
                FlowerUI nextFlower = nextSlot.flower;
                currentSlot.TakeFlower(nextFlower, _shiftDuration);
            }

            // _isShifting stays true until this delayed callback, and that is what routes flowers
            // arriving mid-shift into _shiftQueue.
            this.Invoke(OnShiftComplete, _shiftDuration, false);
        }

        private Sprite GetSprite(FlowerColor color)
        {
            Sprite sprite = _spritesContainer[color];
            return sprite;
        }

        private void OnWrongFlowerCollected(FlowerColor color)
        {
            OnFlowerCollected(color, false);
        }

        private void OnFlowerCollected(FlowerColor color, bool isQuestComplete)
        {
            if (_isQuestComplete)
            {
                return;
            }
            // The completion flag is latched before the slot is filled, so the flower that
            // completes the quest is still shown and then triggers the rotation.
            _isQuestComplete = isQuestComplete;

            int lastSlotIndex = _slots.Length - 1;
            // _currentSlotIndex only climbs to the last index. Once slots 0 to 5 are filled,
            // currentSlot stays null and every later flower takes the shifting path. For example,
            // the seventh flower arrives with index 6 and calls AddExtraFlower.
            FlowerUISlot currentSlot = _currentSlotIndex < lastSlotIndex ? _slots[_currentSlotIndex] : null;
            if (null == currentSlot)
            {
                if (false == _isShifting)
                {
                    AddExtraFlower(color);
                    return;
                }
                _shiftQueue.Enqueue(color);
                return;
            }

            Sprite sprite = GetSprite(color);
            currentSlot.AddFlower(sprite, color);
            ++_currentSlotIndex;
            if (_isQuestComplete)
            {
                RotateFlowers();
            }
        }

        private void OnShiftComplete()
        {
            _isShifting = false;
            // If the quest completed while a shift was running, the rotation waits for the shift
            // to end, and colors still in the queue are not added.
            if (_isQuestComplete)
            {
                RotateFlowers();
                return;
            }

            if (_shiftQueue.Count > 0)
            {
                FlowerColor color = _shiftQueue.Dequeue();
                AddExtraFlower(color);
            }
        }

        private void InitSlots()
        {
            Transform parent = transform;
            const int kSlotCount = 7;
            _slots = new FlowerUISlot[kSlotCount];
            for (int i = 0; i < kSlotCount; ++i)
            {
                FlowerUISlot slot = Instantiate(_slotPrefab, transform, false);
                _slots[i] = slot;
            }
            // Only the seventh slot starts empty; it receives flowers only through AddExtraFlower.
            _slots.Last().flower.Clear();
        }
    }
}
