/*
 * Spawns the stone set once per instance, either fresh or from saved data, under a sorting group
 * that is rebound after spawning. The fresh pass walks each prefab and spawns its random
 * generation count at random x between the borders, using the left border's y and z, with
 * consecutive sorting orders from _startOrder. The restore pass spawns one stone per saved entry,
 * choosing the prefab by the saved index and taking y from the left border.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using SC.Workaround;
using UnityEngine;
using UnityEngine.Rendering;

namespace DALRITRO.Landings
{
    public class RML_StoneGenerator : MonoBehaviour
    {
        [SerializeField] private SortingGroup _sortingGroup;
        [SerializeField] private Transform _parent;
        [SerializeField] private Transform _leftBorder;
        [SerializeField] private Transform _rightBorder;
        [SerializeField] private RML_Stone[] _prefabs;
        [SerializeField] private int _startOrder = 20;
        private bool _generated;
        private List<RML_Stone> _stones;

        public List<RML_Stone> stones => _stones;
        private Vector3 randomPosition
        {
            get
            {
                var leftPosition = _leftBorder.localPosition;
                var rightPosition = _rightBorder.localPosition;
                var position = leftPosition;
                position.x = Random.Range(leftPosition.x, rightPosition.x);
                return position;
            }
        }

        public void Generate()
        {
            // Whichever overload runs first wins; later calls of either one do nothing.
            if (_generated)
            {
                return;
            }

            _generated = true;

            var order = _startOrder;
            var prefabsCount = _prefabs.Length;
            // Upper bound on the stone count: 3 prefabs × 2 gives 6 slots.
            var capacity = prefabsCount * RML_Stone.kMaxGenerationCount;
            _stones = new List<RML_Stone>(capacity);

            for (int i = 0; i < prefabsCount; i++)
            {
                var prefab = _prefabs[i];

                for (int j = 0, count = prefab.generationCount; j < count; j++)
                {
                    var stone = Instantiate(prefab, _parent);
                    // i is the prefab index saved in the stone data, so restoring relies on
                    // _prefabs keeping its order. With _startOrder 20 and counts 2 and 1, the
                    // orders are 20, 21 and 22.
                    stone.Init(i, order++, randomPosition);
                    _stones.Add(stone);
                }
            }

            _sortingGroup.Rebind();
        }

        public void Generate(List<RML_StoneData> dataList)
        {
            if (_generated)
            {
                return;
            }

            _generated = true;

            var count = dataList.Count;
            _stones = new List<RML_Stone>(count);
            var yPosition = _leftBorder.localPosition.y;

            for (int i = 0; i < count; i++)
            {
                var data = dataList[i];
                var prefab = _prefabs[data.id];
                var stone = Instantiate(prefab, _parent);
                stone.Init(data, yPosition);
                _stones.Add(stone);
            }

            _sortingGroup.Rebind();
        }
    }
}
