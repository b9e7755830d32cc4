/*
 * Tracks collected flowers in a sliding window of the last six colors, with a count of each color
 * inside that window. Each collect drops the oldest color's count when the window is full, adds
 * the new color, checks for completion, sets the pass state and tells the shared data. A photo
 * unlocks when five colors are held, and the quest performs once all six colors appear exactly
 * once. Flowers in the shared pool call OnCollect, and clusters get this quest through Init.
 */
using UnityEngine;
using DALRITRO.Collections;
using DALRITRO.Utilities;
using Quests.FlowersInternal;
using TravelBook;

namespace Quests
{
    public class FlowersQuest : BaseQuestObstacle
    {
        /// <summary>
        /// This equals the value of Color.COUNT, and it sizes both the window and the count array.
        /// </summary>
        public const int kColorCount = 6;
        private const int kRequiredFlowerCountForPhoto = 5;

        public enum Color
        {
            Blue,
            Green,
            Pink,
            Yellow,
            Red,
            White,
            /// <summary>
            /// COUNT and NONE are not flower colors; as indices (6 and 7) they fall outside
            /// _flowers.
            /// </summary>
            COUNT,
            NONE
        }

        [SerializeField] FlowersPreset _preset = null;
        [SerializeField] FlowersQuestSharedData _sharedData = null;

        private FlowerPool _flowerPool = null;
        private FlowersClusterPool _clusterPool = null;
        private RingBuffer<Color> _colorsBuffer = new RingBuffer<Color>(kColorCount);
        /// <summary>
        /// _flowers[i] is how many times color i is in _colorsBuffer; AddFlower and RemoveFlower
        /// keep the two in step.
        /// </summary>
        private int[] _flowers = new int[kColorCount];
        private bool _isComplete;

        public override QuestName questName => QuestName.SW_Flowers;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            InitFlowerPool();
            InitFlowersClusterPool();
        }

        public override void OnSpawn(Vector2 point)
        {
            base.OnSpawn(point);
            _clusterPool.Pop().OnSpawn(point);
            Recycle();
        }

        private void OnCollect(Color color)
        {
            // Once complete, further collects change nothing.
            if (_isComplete) return;

            // Example: with the window holding Blue, Green, Pink, Yellow, Red, Blue and the counts
            // at Blue 2, White 0, collecting White drops Blue to 1 and raises White to 1. Every
            // count is then 1, so the quest completes.
            if (_colorsBuffer.isFull)
                RemoveFlower(_colorsBuffer.front);

            _colorsBuffer.PushBack(color);
            AddFlower(color);

            // Completion is set before UpdatePassState so that the right-flower notice can carry
            // it.
            _isComplete = CheckQuestCompletion();
            UpdatePassState(color);
            UnlockTravelBookPhotoIfRequired();

            if (_isComplete) Perform();
        }

        private void UpdatePassState(Color color)
        {
            int idx = (int)color;
            // A count above 1 means the color just added repeats inside the window, which is a
            // failure.
            if (_flowers[idx] > 1)
            {
                _passState = QuestObstaclePassState.Failure;
                _sharedData.OnWrongFlowerCollect(color);
            }
            else
            {
                _passState = QuestObstaclePassState.Success;
                _sharedData.OnRightFlowerCollect(color, _isComplete);
            }
        }

        private void InitFlowerPool()
        {
            var parent = _transform.parent;
            var flowerPrefabs = _preset.flowerPrefabs;
            var poolSize = _preset.flowerPoolSize;

            _flowerPool = UnityAutoSingleton<FlowerPool, UnityAutoSingleton.MortalAspect>.I;
            _flowerPool.Init(poolSize, flowerPrefabs, parent);

            foreach (var flower in _flowerPool.list)
                flower.Init(OnCollect);
        }

        private void InitFlowersClusterPool()
        {
            var parent = _transform.parent;
            var clusterPrefabs = _preset.clusterPrefabs;
            // The pool gets at least one slot per cluster prefab.
            var poolSize = Mathf.Max(_preset.clusterPoolSize, clusterPrefabs.Length);

            _clusterPool = UnityAutoSingleton<FlowersClusterPool, UnityAutoSingleton.MortalAspect>.I;
            _clusterPool.Init(poolSize, clusterPrefabs, parent);

            foreach (var cluster in _clusterPool.list)
                cluster.Init(this);
        }

        private bool CheckQuestCompletion()
        {
            for (int i = 0; i < kColorCount; ++i)
            {
                // Exactly one of each color in six slots means the window is full and every entry
                // is different.
                if (_flowers[i] != 1)
                    return false;
            }
            return true;
        }

        private void AddFlower(Color color)
        {
            int idx = (int)color;
            _flowers[idx]++;
        }

        private void RemoveFlower(Color color)
        {
            int idx = (int)color;
            _flowers[idx]--;
        }

        private void UnlockTravelBookPhotoIfRequired()
        {
            // This is true on any collect that leaves the window holding exactly five colors.
            if (_colorsBuffer.count == kRequiredFlowerCountForPhoto)
                TravelBookManager.I.UnlockPhoto(ContentName.SW_Photo_Flowers, false);
        }
    }
}
