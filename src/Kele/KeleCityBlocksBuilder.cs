/*
 * Turns a GridBuilder layout into sprites and animates their lights, as a pooled object.
 * OnInstantiate creates a camera trigger in the KCB scene and runs Build once, so each later pop
 * reuses that layout. Build places a large block on every non-empty cell, plus a small block and a
 * pipe by chance on single-link cells; large and small blocks become Block entries. Spawn
 * positions the instance and starts toggling random lights. Cutoff is handed to the camera
 * trigger; it stops that loop and switches blocks off over time.
 */
using BitStrap;
using DALRITRO.Utilities;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Kele {
    public class KeleCityBlocksBuilder : PoolRecyclable<KeleCityBlocksBuilder> {
        [SerializeField] private Transform _root;
        [SerializeField] private RawSpriteContainer _largeBlocksOn;
        [SerializeField] private RawSpriteContainer _largeBlocksOff;
        [SerializeField] private RawSpriteContainer _smallBlocksOn;
        [SerializeField] private RawSpriteContainer _smallBlocksOff;
        [SerializeField] private RawSpriteContainer _pipes;
        [SerializeField] private Material           _material;
        /// <summary>
        /// Spacing between grid cells in local units; it also scales the small-block and pipe
        /// offsets.
        /// </summary>
        [SerializeField] private Vector2 _blockSize = new Vector2(0.17f, 0.17f);
        [SerializeField, NormalizedRange] private float _smallBlockProbability = 0.5f;
        /// <summary>
        /// Offsets are fractions of _blockSize; SetOffsets turns them into one vector per
        /// direction.
        /// </summary>
        [SerializeField] private Vector2 _smallBlockOffset = new Vector2(0.7f, 0.3f);
        [SerializeField, NormalizedRange] private float _pipeProbability = 0.5f;
        [SerializeField] private Vector2 _pipeOffset       = new Vector2(0.7f, 0.3f);

        [SerializeField] private GridBuilder       _grid;
        [SerializeField] private SortingGroup      _sortingGroup;
        [SerializeField] private KeleCityDecorationPreset _preset;

        private GameObject _gameObject;
        private Transform  _transform;
        
        private static readonly Vector2 kVector2Zero = Vector2.zero;

        /// <summary>
        /// Added to a cell's sorting order, so small blocks draw over large ones and pipes over
        /// both.
        /// </summary>
        private const int kSmallBlockOrderOffset = 10;
        private const int kPipeOrderOffset       = 20;

        private Vector2 _pipeOffsetUp;
        private Vector2 _pipeOffsetDown;
        private Vector2 _pipeOffsetLeft;
        private Vector2 _pipeOffsetRight;
        private Vector2 _smallBlockOffsetUp;
        private Vector2 _smallBlockOffsetDown;
        private Vector2 _smallBlockOffsetLeft;
        private Vector2 _smallBlockOffsetRight;

        private Coroutine               _blinkCoroutine;
        private KeleCityCameraTrigger   _cameraTrigger;

        private List<Block> _blocks = new List<Block>();

        /// <summary>
        /// One light-switchable sprite: the same variant index picks from the On or Off container
        /// for its type, so each Off container needs at least as many sprites as its On container.
        /// </summary>
        private class Block {
            public enum Type {
                Large,
                Small
            }

            private KeleCityBlocksBuilder _owner;
            private SpriteRenderer _renderer;
            private int            _index;
            private Type           _type;
            private bool           _hasLight;

            public Block(KeleCityBlocksBuilder owner, SpriteRenderer renderer, int index, Type type, bool hasLight) {
                _owner    = owner;
                _renderer = renderer;
                _index    = index;
                _type     = type;
                _hasLight = hasLight;
                
                // Goes through the setter, so the renderer gets its first sprite at construction.
                this.hasLight = hasLight;
            }

            public void ToggleLight() {
                // Reads the current field, so toggling flips the state and swaps the sprite.
                hasLight = !_hasLight;
            }

            public bool hasLight {
                get => _hasLight;
                set {
                    _hasLight = value;
                    
                    RawSpriteContainer container;
                    switch (_type) {
                        case Type.Large:
                            container = _hasLight ? _owner._largeBlocksOn : _owner._largeBlocksOff;
                            break;
                        default:
                            container = _hasLight ? _owner._smallBlocksOn : _owner._smallBlocksOff;
                            break;
                    }
                    _renderer.sprite = container.sprites[_index];
                }
            }
        }

        /// <summary>
        /// Build runs here only, once per pooled instance; OnPop just reactivates the object, so a
        /// reused instance keeps its first layout.
        /// </summary>
        public override void OnInstantiate() {
            base.OnInstantiate();

            _gameObject = gameObject;
            _transform  = transform;

            InitCameraTrigger();
            
            Build();
        }

        public override void OnPush() {
            _gameObject.SetActive(false);
        }
        
        public override void OnPop() {
            base.OnPop();

            _gameObject.SetActive(true);
        }

        /// <summary>
        /// The blink loop keeps running until Cutoff stops it through _blinkCoroutine.
        /// </summary>
        public void Spawn(Vector3 point) {
            _transform.position = point;
            _blinkCoroutine     = StartCoroutine(BlinkCoroutine());
            _cameraTrigger.RefreshSafe();
        }

        /// <summary>
        /// Loops until stopped; each tick toggles one randomly picked block, small blocks included.
        /// </summary>
        private IEnumerator BlinkCoroutine() {
            while (true) {
                yield return new WaitForSeconds(_preset.blinkDelay);
                
                if (!_blocks.IsNullOrEmpty()) {
                    _blocks.Random().ToggleLight();
                }
            }
        }
        
        /// <summary>
        /// Switches blocks off in list order, so after time t the first round(t / duration * count)
        /// are off; e.g. 40 blocks over 2 seconds gives blocks 0 to 9 off at 0.5 s. The first frame
        /// has time 0 and turns nothing off, and the loop ends the frame after the last block is
        /// reached.
        /// </summary>
        private IEnumerator CutoffCoroutine() {
            float time = 0f;

            int startIndex = 0;
            int count = _blocks.Count;

            float duration = _preset.cutoffDuration;

            while (startIndex < count) {
                int endIndex = Mathf.Min(count, Mathf.RoundToInt(time / duration * count));

                for (int i = startIndex; i < endIndex; i++) {
                    var block = _blocks[i];
                    if (block != null) {
                        block.hasLight = false;
                    }
                }

                // Max keeps startIndex from moving back, so handled blocks are not revisited.
                startIndex = Mathf.Max(startIndex, endIndex);
                
                var deltaTime = Time.deltaTime;
                time += deltaTime;

                yield return null;
            }
        }

        [Button]
        private void ToggleLight() {
            foreach (var block in _blocks) {
                block.ToggleLight();
            }
        }

        /// <summary>
        /// The blink loop is stopped first, so it cannot turn lights back on during the cutoff.
        /// </summary>
        [Button(ExecutionMode.Runtime)]
        private void Cutoff() {
            CoroutineUtility.StopCoroutineSafe(this, ref _blinkCoroutine);
            
            StartCoroutine(CutoffCoroutine());
        }

        /// <summary>
        /// The layout comes from _grid.BuildPaths, which reseeds Random, so each Build gives a new
        /// layout.
        /// </summary>
        [Button(ExecutionMode.Editor)]
        private void Build() {
            Clean();
            
            SetOffsets();
            CheckContainers();

            _grid.BuildPaths();

            SC.Math.Vector2i gridSize = _grid.gridSize;
            GridBuilder.Adjacency[] adjacencies = _grid.adjacencies;
            Sprite[] pipeSprites = _pipes.sprites;

            int largeBlockVariantsCount = _largeBlocksOn.sprites.Length;
            int smallBlockVariantsCount = _smallBlocksOn.sprites.Length;

            _sortingGroup.enabled = false;
            
            for (int i = 0, length = adjacencies.Length; i < length; i++) {
                var adjacency = adjacencies[i];

                if (adjacency == GridBuilder.Adjacency.None) {
                    continue;
                }

                // Recovers column and row from the row-major index; e.g. width 16 and i = 37 give
                // y = 2, x = 5.
                int y = i / gridSize.x;
                int x = i - y * gridSize.x;

                GameObject blockGameObject = new GameObject();
                SpriteRenderer blockRenderer   = blockGameObject.AddComponent<SpriteRenderer>();
                Transform      blockTransform  = blockGameObject.transform;
                
                int largeBlockVariant = Random.Range(0, largeBlockVariantsCount);
                
                // Lower columns draw on top: width 16 and x = 3 give order 13, 23 for its small
                // block and 33 for its pipe.
                int orderOffset = gridSize.x - x;
                
                Vector2 createPoint = new Vector2(x * _blockSize.x, y * _blockSize.y);
                
                blockTransform.SetParent(_root);
                blockTransform.localPosition = (Vector3)createPoint;
                blockRenderer.sortingOrder   = orderOffset;
                
                if (_material) {
                    blockRenderer.material = _material;
                }

                // Each block starts lit or unlit at random.
                var largeBlock = new Block(this, blockRenderer, largeBlockVariant, Block.Type.Large, RandomUtility.trueOrFalse);
                _blocks.Add(largeBlock);

                // Only cells with a single link get extras, placed by the offset for that link.
                if (IsAllowedAdjacency(adjacency)) {
                    if (RandomUtility.GetLucky(_smallBlockProbability)) {
                        GameObject smallBlockGameObject = new GameObject();
                        Transform  smallBlockTransform  = smallBlockGameObject.transform;
                        SpriteRenderer smallBlockRenderer = smallBlockGameObject.AddComponent<SpriteRenderer>();
                        int smallBlockVariant = Random.Range(0, smallBlockVariantsCount);
                        
                        smallBlockTransform.SetParent(_root);
                        // E.g. block size 0.17, offset (0.7, 0.3), cell (2, 5) linked only Down:
                        // the large block sits at (0.34, 0.85), the small one at y 0.85 + 0.3 *
                        // 0.17 = 0.901.
                        smallBlockTransform.localPosition = (Vector3)(createPoint + Vector2.Scale(GetSmallBlockOffset(adjacency), _blockSize));
                        smallBlockRenderer.sortingOrder   = orderOffset + kSmallBlockOrderOffset;

                        if (_material) {
                            smallBlockRenderer.material = _material;
                        }

                        var smallBlock = new Block(this, smallBlockRenderer, smallBlockVariant, Block.Type.Small, RandomUtility.trueOrFalse);
                        _blocks.Add(smallBlock);
                    }

                    if (RandomUtility.GetLucky(_pipeProbability)) {
                        GameObject pipeGameObject = new GameObject();
                        Transform  pipeTransform  = pipeGameObject.transform;
                        SpriteRenderer pipeRenderer    = pipeGameObject.AddComponent<SpriteRenderer>();
                        pipeTransform.SetParent(_root);
                        pipeTransform.localPosition = (Vector3)(createPoint + Vector2.Scale(GetPipeOffset(adjacency), _blockSize));
                        pipeRenderer.sortingOrder   = orderOffset + kPipeOrderOffset;
                        // Pipes are plain sprites, not Block entries, so blink and cutoff leave
                        // them alone.
                        pipeRenderer.sprite         = pipeSprites.Random();

                        if (_material) {
                            pipeRenderer.material = _material;
                        }
                    }
                }
            }

            // The partial reordering sets the order in which CutoffCoroutine turns blocks off;
            // BlinkCoroutine picks at random anyway.
            _blocks.PartialShuffle(_preset.blocksPartialShuffleProbability);

            _sortingGroup.enabled = true;
        }

        [Button(ExecutionMode.Editor)]
        private void Clean() {
            // Walks backwards because DestroyImmediate removes each child at once, which shifts
            // later indices.
            for (int i = _root.childCount - 1; i >= 0; i--) {
                DestroyImmediate(_root.GetChild(i).gameObject);
            }
            
            _blocks.ClearIfNotEmpty();
        }

        /// <summary>
        /// Only the KCB scene gets a trigger, so _cameraTrigger stays null elsewhere.
        /// </summary>
        private void InitCameraTrigger() {
            var sceneLoader = SceneLoadManager.I;
            if (sceneLoader.currentSceneName == SceneName.KCB) {
                var cameraTriggerPrefab = _preset.cameraTriggerPrefab;
                _cameraTrigger = Instantiate(cameraTriggerPrefab, _transform);
                _cameraTrigger.Init(Cutoff);
            }
        }

        /// <summary>
        /// Each offset points away from the cell's only link, with y growing upward: linked Down
        /// gives +y, Left gives +x, Right gives -x and Up gives -y.
        /// </summary>
        private void SetOffsets() {
            _pipeOffsetUp    = new Vector2(0,             -_pipeOffset.y);
            _pipeOffsetDown  = new Vector2(0,             _pipeOffset.y);
            _pipeOffsetLeft  = new Vector2(_pipeOffset.x, 0);
            _pipeOffsetRight = new Vector2(-_pipeOffset.x, 0);

            _smallBlockOffsetUp    = new Vector2(0, -_smallBlockOffset.y);
            _smallBlockOffsetDown  = new Vector2(0, _smallBlockOffset.y);
            _smallBlockOffsetLeft  = new Vector2(_smallBlockOffset.x, 0);
            _smallBlockOffsetRight = new Vector2(-_smallBlockOffset.x, 0);
        }

        private void CheckContainers() {
            int largeBlockOnVariants  = _largeBlocksOn .sprites.Length;
            int largeBlockOffVariants = _largeBlocksOff.sprites.Length;

            int smallBlockOnVariants  = _smallBlocksOn .sprites.Length;
            int smallBlockOffVariants = _smallBlocksOff.sprites.Length;
        }

        /// <summary>
        /// Any other value gives a zero offset; Build calls this only for single-link cells.
        /// </summary>
        private Vector2 GetSmallBlockOffset(GridBuilder.Adjacency adjucency) {
            switch (adjucency) {
                case GridBuilder.Adjacency.Down:  return _smallBlockOffsetDown;
                case GridBuilder.Adjacency.Left:  return _smallBlockOffsetLeft;
                case GridBuilder.Adjacency.Right: return _smallBlockOffsetRight;
                case GridBuilder.Adjacency.Up:    return _smallBlockOffsetUp;
            }

            return kVector2Zero;    
        }

        /// <summary>
        /// Same mapping as the small-block offsets, using the pipe distances.
        /// </summary>
        private Vector2 GetPipeOffset(GridBuilder.Adjacency adjucency) {
            switch (adjucency) {
                case GridBuilder.Adjacency.Down:  return _pipeOffsetDown;
                case GridBuilder.Adjacency.Left:  return _pipeOffsetLeft;
                case GridBuilder.Adjacency.Right: return _pipeOffsetRight;
                case GridBuilder.Adjacency.Up:    return _pipeOffsetUp;
            }

            return kVector2Zero;    
        }
        
        /// <summary>
        /// True when exactly one direction flag is set.
        /// </summary>
        private static bool IsAllowedAdjacency(GridBuilder.Adjacency adjucency) {
            return     adjucency == GridBuilder.Adjacency.Right 
                   ||  adjucency == GridBuilder.Adjacency.Down 
                   ||  adjucency == GridBuilder.Adjacency.Left 
                   ||  adjucency == GridBuilder.Adjacency.Up;
        }
    }
}
