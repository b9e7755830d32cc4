/*
 * Spawns at most one mushroom stash on this landing, and only while the Rocky Mountains stash is
 * not recorded as found. The fresh overload picks a random x between the borders; the restore
 * overload uses a saved x with the left border's y. stashXPosition reports negative infinity when
 * no stash exists, and that is the value saved in that case.
 */
using DALRITRO.Utilities;
using SC.Workaround;
using UnityEngine;
using UnityEngine.Rendering;

namespace DALRITRO.Landings
{
    public class RML_StoneStashGenerator : MonoBehaviour
    {
        [SerializeField] private SortingGroup _sortingGroup;
        [SerializeField] private Transform _parent;
        [SerializeField] private Transform _leftBorder;
        [SerializeField] private Transform _rightBorder;
        [SerializeField] private Transform _prefab;
        private bool _generated;
        private Transform _stash;

        public float stashXPosition => _stash != null ? _stash.localPosition.x : float.NegativeInfinity;
        /// <summary>
        /// Checked on each Generate call, so a stash already found in this save is never spawned
        /// again.
        /// </summary>
        private bool available => !SaveManager.I.activeSlot.mushroomStashStorage.isFound[(BiomeNameStableEnum) BiomeName.RockyMountains];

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
            if (_generated || !available)
            {
                return;
            }

            _generated = true;

            _stash = Instantiate(_prefab, _parent);
            _stash.localPosition = randomPosition;
            // Rebinding lets the sorting group include the newly instantiated stash.
            _sortingGroup.Rebind();
        }

        public void Generate(float xPosition)
        {
            if (_generated || !available)
            {
                return;
            }

            _generated = true;
            var position = new Vector3(xPosition, _leftBorder.localPosition.y);
            _stash = Instantiate(_prefab, _parent);
            _stash.localPosition = position;
            _sortingGroup.Rebind();
        }
    }
}
