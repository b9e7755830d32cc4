/*
 * Owns three object pools for city decoration (pipes, back blocks and front blocks), each parented
 * under its own parallax layer. InitInternal first stores the decoration and base generator arrays
 * in the shared data asset, then creates the pools.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Kele {
    public class KeleCityManager : UnitySemiSingleton<KeleCityManager> {
        /// <summary>
        /// Size of the pipes pool; the two block pools share _blocksPoolSize.
        /// </summary>
        [SerializeField]                                  private int _pipesPoolSize  = 20;
        [SerializeField]                                  private int _blocksPoolSize = 20;
        [SerializeField]                                  private KeleCityPipesBuilder _pipesPrefab;
        [SerializeField]                                  private KeleCityBlocksBuilder _backBlocksPrefab;
        [SerializeField]                                  private KeleCityBlocksBuilder _frontBlocksPrefab;
        [SerializeField]                                  private WunderCameraExtra.WunderCameraParallaxLayer _pipesLayer;
        [SerializeField]                                  private WunderCameraExtra.WunderCameraParallaxLayer _backBlocksLayer;
        [SerializeField]                                  private WunderCameraExtra.WunderCameraParallaxLayer _frontBlocksLayer;
        [Header("Spec.")]
        [SerializeField]                                  private KeleCitySharedData _sharedData;
        [SerializeField]                                  private TickableGenerator[] _decoGenerators;
        [SerializeField]                                  private TickableGenerator[] _baseGenerators;
            
        /// <summary>
        /// Created in InitPools; the three public getters pop from them.
        /// </summary>
        private RandomComponentPool<KeleCityPipesBuilder>  _pipesPool;
        private RandomComponentPool<KeleCityBlocksBuilder> _backBlocksPool;
        private RandomComponentPool<KeleCityBlocksBuilder> _frontBlocksPool;

        /// <summary>
        /// Each read pops a new instance from the pool, so read it once and keep the result.
        /// </summary>
        public KeleCityPipesBuilder pipes {
            get {
                return _pipesPool.Pop();
            }
        }

        public KeleCityBlocksBuilder backBlocks {
            get {
                return _backBlocksPool.Pop();
            }
        }

        public KeleCityBlocksBuilder frontBlocks {
            get {
                return _frontBlocksPool.Pop();
            }
        }

        /// <summary>
        /// Layers whose transforms parent the matching pools.
        /// </summary>
        public WunderCameraExtra.WunderCameraParallaxLayer pipesLayer  {
            get => _pipesLayer;
        }

        public WunderCameraExtra.WunderCameraParallaxLayer backBlocksLayer  {
            get => _backBlocksLayer;
        }

        public WunderCameraExtra.WunderCameraParallaxLayer frontBlocksLayer  {
            get => _frontBlocksLayer;
        }

        protected override void InitInternal() {
            base.InitInternal();
            
            InitSharedData();
            
            InitPools();
        }

        /// <summary>
        /// Each pool is built only when its field does not already hold one, from a one-element
        /// prefab array.
        /// </summary>
        private void InitPools() {
            if (!_pipesPool) {
                KeleCityPipesBuilder[] prefabs = { _pipesPrefab };
                var parent = _pipesLayer.transform;
                _pipesPool = new RandomComponentPool<KeleCityPipesBuilder>(_pipesPoolSize, prefabs, parent);
            }
            
            if (!_backBlocksPool) {
                KeleCityBlocksBuilder[] prefabs = { _backBlocksPrefab };
                var parent = _backBlocksLayer.transform;
                _backBlocksPool = new RandomComponentPool<KeleCityBlocksBuilder>(_blocksPoolSize, prefabs, parent);
            }
            
            if (!_frontBlocksPool) {
                KeleCityBlocksBuilder[] prefabs = { _frontBlocksPrefab };
                var parent = _frontBlocksLayer.transform;
                _frontBlocksPool = new RandomComponentPool<KeleCityBlocksBuilder>(_blocksPoolSize, prefabs, parent);
            }
        }

        /// <summary>
        /// Stores these array references in _sharedData; this runs before the pools are created.
        /// </summary>
        private void InitSharedData() {
            _sharedData.decoGenerators = _decoGenerators;
            _sharedData.baseGenerators = _baseGenerators;
        }
    }
}
