/*
 * Spawns a random number of pooled meteorites between two marker points, but only when the preset
 * is a meteorite shower. Init builds the pool from the preset's largest count and always sets up
 * the shared explosion controller. Clear pushes every meteorite back to the pool, and Randomize
 * pops a new batch and configures each one. When the shower is off, Clear and Randomize return at
 * once and no pool is created.
 */
using UnityEngine;
using DALRITRO.Utilities;
using System;

namespace Decorations.WallSplit
{
    public class ValleyWallSplitMeteoriteController : MonoBehaviour
    {
        [SerializeField]
        private ValleyWallSplitMeteoriteExplosionController _explosionController;

        [Header("Spawning")]
        [SerializeField]
        private Transform _leftPoint;

        [SerializeField]
        private Transform _rightPoint;

        [Header("Shaking")]
        [SerializeField]
        private Transform _leftCliff;

        [SerializeField]
        private Transform _rightCliff;

        private ValleyWallSplitDecorationPreset _preset;

        private ComponentPool<ValleyWallSplitMeteorite> _pool;

        private ValleyWallSplitMeteorite[] _meteorites;

        private bool _isActive;

        public void Init (ValleyWallSplitDecorationPreset preset)
        {
            _preset = preset;
            // Read once in Init; if the preset changes later, the controller does not follow it.
            _isActive = _preset.isMeteoriteShower;
            _explosionController.Init();
            InitPool();
        }

        public void Clear ()
        {
            if (!_isActive) {
                return;
            }
            _pool.PushAll();
        }

        public void Randomize ()
        {
            if (!_isActive) {
                return;
            }
            // Local positions of the two spawn markers, used as corners of the box each
            // meteorite's root is placed in.
            Vector2 minPoint = _leftPoint.localPosition;
            Vector2 maxPoint = _rightPoint.localPosition;
            int meteoritesCount = _preset.meteoriteCountRange.Random(true);
            // Randomize pops new meteorites without pushing the old ones back, so Clear should run
            // first or earlier batches stay out.
            for (int i = 0, count = meteoritesCount; i < count; i++) {
                var meteorite = _pool.Pop();
                meteorite.Init(minPoint, maxPoint, _preset, _explosionController, _leftCliff, _rightCliff);
                meteorite.Randomize();
            }
        }

        private void InitPool ()
        {
            if (!_isActive) {
                return;
            }
            // The pool starts at the largest count in the range, so a full batch can be popped
            // from the instances made here.
            int initialCount = _preset.meteoriteCountRange.max;
            var prefab = _preset.meteoritePrefab;
            _pool = new ComponentPool<ValleyWallSplitMeteorite>(initialCount, prefab, transform);
        }
    }
}
