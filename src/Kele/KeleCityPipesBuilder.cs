/*
 * Generates a grid of pipe sprites, plus occasional block sprites, as children of _root on a
 * pooled object. Build clears old children, has _grid compute paths, adds one SpriteRenderer per
 * cell with nonzero adjacency, then places random blocks, with the SortingGroup disabled
 * meanwhile. It runs once at instantiation, and pool push and pop only toggle the object's active
 * state, so each reuse shows the same layout.
 */
using System;
using BitStrap;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Rendering;

namespace Kele
{
    public class KeleCityPipesBuilder : PoolRecyclable<KeleCityPipesBuilder>
    {
        [SerializeField]
        private Transform _root;
        [SerializeField]
        private Vector2 _pipeSize = new Vector2(0.17f, 0.17f);
        [SerializeField]
        private RawSpriteContainer _pipes;
        [SerializeField]
        private RawSpriteContainer _blocks;
        [SerializeField]
        private Material _material;
        [SerializeField]
        [NormalizedRange]
        private float _blockProbability = 0.5f;
        [SerializeField]
        private FloatRange _blockOffsetRange = new FloatRange(-0.04f, 0.07f);
        [SerializeField]
        private GridBuilder _grid;
        /// <summary>
        /// Only cells whose adjacency equals exactly this combination, not ones that merely contain
        /// it, are candidates for blocks in BuildBlocks.
        /// </summary>
        const GridBuilder.Adjacency kFullVerticalAdjacency = GridBuilder.Adjacency.Both | GridBuilder.Adjacency.OpenBottom;
        const int kSmallBlockSortOffset = 5;
        [SerializeField]
        private SortingGroup _sortingGroup;

        private GameObject _gameObject;
        private Transform _transform;

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            _gameObject = gameObject;
            _transform = transform;
            Build();
        }
        public override void OnPush()
        { _gameObject.SetActive(false); }
        public override void OnPop()
        {
            base.OnPop();
            _gameObject.SetActive(true);
        }

        public void Spawn(Vector3 point)
        { _transform.position = point; }

        [Button(ExecutionMode.Editor)]
        void Build()
        {
            Clean();
            _grid.BuildPaths();
            _sortingGroup.enabled = false;
            BuildPipes();
            BuildBlocks();
            _sortingGroup.enabled = true;
        }

        void BuildPipes()
        {
            var sprites = _pipes.sprites;
            var size = _grid.gridSize;
            var adjacencies = _grid.adjacencies;
            for (int i = 0, n = adjacencies.Length; i < n; i++)
            {
                // The adjacency flags, cast to int, index the pipe sprite array directly, so
                // _pipes.sprites needs an entry for every flag combination the grid can produce;
                // zero means an empty cell and is skipped.
                var adjacency = (int)adjacencies[i];
                if (adjacency > 0)
                {
                    // Turns the row-major index back into cell coordinates: with gridSize.x = 4, i
                    // = 9 gives y = 2 and x = 1.
                    var y = i / size.x;
                    var x = i - y * size.x;
                    var go = new GameObject();
                    var renderer = go.AddComponent<SpriteRenderer>();
                    var transform = go.transform;
                    transform.SetParent(_root);
                    transform.localPosition = new Vector2(x * _pipeSize.x, y * _pipeSize.y);
                    // Columns further left get higher sorting orders and draw on top; with width
                    // 4, x = 0 gets 4 and x = 3 gets 1.
                    renderer.sortingOrder = size.x - x;
                    renderer.sprite = sprites[adjacency];
                    if (_material)
                    { renderer.material = _material; }
                }
            }
        }
        void BuildBlocks()
        {
            var sprites = _blocks.sprites;
            var size = _grid.gridSize;
            var adjacencies = _grid.adjacencies;
            for (int i = 0, n = adjacencies.Length; i < n; i++)
            {
                var adjacency = adjacencies[i];
                if (adjacency == kFullVerticalAdjacency && RandomUtility.GetLucky(_blockProbability))
                {
                    var y = i / size.x;
                    var x = i - y * size.x;
                    var go = new GameObject();
                    var renderer = go.AddComponent<SpriteRenderer>();
                    var transform = go.transform;
                    // The random offset is added to x only, so blocks keep their row and shift
                    // sideways.
                    var offset = _blockOffsetRange.Random();
                    transform.SetParent(_root);
                    transform.localPosition = new Vector2(x * _pipeSize.x + offset, y * _pipeSize.y);
                    renderer.sortingOrder = size.x - x + kSmallBlockSortOffset;
                    renderer.sprite = sprites.Random();
                    if (_material)
                    { renderer.material = _material; }
                }
            }
        }

        [Button(ExecutionMode.Editor)]
        void Clean()
        {
            // Iterates backwards because DestroyImmediate removes each child at once, which would
            // shift later indices in a forward loop.
            for (int i = _root.childCount - 1; i >= 0; i--)
            { DestroyImmediate(_root.GetChild(i).gameObject); }
        }
    }
}
