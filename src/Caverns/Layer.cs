/*
 * Holds one cavern layer's inspector settings: a parallax layer, a hole scale factor, and hole and
 * split prefab arrays. After Init, it also holds two random component pools built from those
 * prefabs and parented under the parallax layer's transform. Both pool accessors return null until
 * Init has run.
 */
using System;
using UnityEngine;

using DALRITRO.Utilities;

using WunderCameraExtra;

namespace Caverns {

    [ Serializable ]
    public class Layer {

        [ SerializeField ]
        WunderCameraParallaxLayer _parallaxLayer = null;
        [ SerializeField ]
        float _holeScaleFactor = 1;
        
        [ SerializeField ]
        CavernHole [] _holePrefabs = null;
        [ SerializeField ]
        CavernSplit [] _splitPrefabs = null;
        
        RandomComponentPool <CavernHole> _holePool = null;
        RandomComponentPool <CavernSplit> _splitPool = null;

        // === ACCESSORS ======================================================================== //
        public WunderCameraParallaxLayer parallaxLayer {
            get { return _parallaxLayer; }
        }
        public float holeScaleFactor {
            get { return _holeScaleFactor; }
        }

        public RandomComponentPool <CavernHole> holePool {
            get { return _holePool; }
        }
        
        public RandomComponentPool <CavernSplit> splitPool {
            get { return _splitPool; }
        }
        
        // === METHODS ========================================================================== //
        public void Init ( int holesCount, int splitsCount ) {
            Transform thisTransform = _parallaxLayer.transform;
            
            _holePool = new RandomComponentPool <CavernHole> ( holesCount, _holePrefabs, thisTransform );
            _splitPool = new RandomComponentPool <CavernSplit> ( splitsCount, _splitPrefabs, thisTransform );
        }
    }
}
