/*
 * When a mirage begins, this lowers each surface slice whose world x lies inside the mirage's
 * span, scaling its height above a floor by a random factor. Init caches the generator's slice
 * array, so it must run before OnMirageBegin. OnMirageEnd does nothing, so lowered slices keep
 * their new height.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Mirage {

    public class BaseEnvironmentSurfaceSliceMirageSubordinate : BaseMirageSubordinate {

        [ SerializeField ]
        SimpleEnvironmentSurfaceGenerator _generator = null;

        [ SerializeField ]
        FloatRange _sliceYScale = new FloatRange ( 0.08f, 0.16f );
        [ SerializeField ]
        FloatRange _sliceYRange = new FloatRange ( 0.32f, 1.46f );
        
        BaseEnvironmentSurfaceSlice [] _slices = null;

        public override void Init () {
            _slices = _generator.allSlices;
        }

        public override void OnMirageBegin ( float begin, float end ) {
            MoveSlicesDown ( begin, end );
        }

        public override void OnMirageEnd () {}
        
        void MoveSlicesDown ( float begin, float end ) {
            for ( int i = 0, c = _slices.Length; i < c; i++ ) {
                BaseEnvironmentSurfaceSlice slice = _slices [ i ];
                if ( slice.isInPool ) {
                    continue;
                }

                Transform sliceTransform = slice.transform;
                Vector3 position = sliceTransform.position;
                Vector3 localPosition = sliceTransform.localPosition;
                float x = position.x;
                
                // The span test uses world x, while the height change below works in local space.
                if ( x < begin || x > end ) {
                    continue;
                }

                // Worked example with the default ranges: a slice at local y 2.0 is clamped to
                // 1.46. With a random scale of 0.1 it lands at 0.32 + (1.46 - 0.32) * 0.1 = 0.434.
                // A slice at or below 0.32 is left where it is.
                float sliceY = Mathf.Min ( localPosition.y, _sliceYRange.max );
                if ( sliceY <= _sliceYRange.min ) {
                    continue;
                }

                localPosition.y = _sliceYRange.min + ( sliceY - _sliceYRange.min ) * _sliceYScale.Random ();
                sliceTransform.localPosition = localPosition;
            }
        }
    }
}
