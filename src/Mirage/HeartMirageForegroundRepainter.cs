/*
 * Tints one material between normal (0) and dark (1) by tweening its "_TintFactor" float. On
 * initialisation it puts that material on the race vehicle and the pets so they change together.
 * Each repaint kills any running tween and starts from the material's current value. On destroy
 * the tween is killed and the factor reset to 0.
 */
using UnityEngine;
using DG.Tweening;

using DALRITRO.Utilities;

namespace Mirage {
    
    namespace HeartInternal {

        public class HeartMirageForegroundRepainter : UnitySemiSingleton <HeartMirageForegroundRepainter> {
            const float kNormalFactor = 0;
            const float kDarkFactor = 1;

            [ SerializeField ]
            Material _repaintMaterial = null;

            [ SerializeField ]
            float _toDarkDuration = 0;
            [ SerializeField ]
            float _toNormalDuration = 0;

            Tween _tween = null;
            
            /// <summary>
            /// Property ID looked up once and reused for every get and set on the material.
            /// </summary>
            static int kTintFactorPropID = Shader.PropertyToID ( "_TintFactor" );

            protected override void InitInternal () {
                base.InitInternal ();

                InitPets ();
                InitVehicle ();
            }

            protected override void OnDestroyInternal () {
                base.OnDestroyInternal ();
                
                TweenUtility.KillSafe ( _tween );
                RevertRepaint ();
            }
            
            public void RepaintToDark () {
                RepaintInternal ( _toDarkDuration, kDarkFactor );
            }
            
            public void RepaintToNormal () {
                RepaintInternal ( _toNormalDuration, kNormalFactor );
            }
            
            /// <summary>
            /// The tween starts from the material's present value, not a fixed endpoint. Example:
            /// if the factor is 0.4 when RepaintToNormal is called, it goes from 0.4 to 0 over
            /// _toNormalDuration, so reversing mid-fade continues without a jump.
            /// </summary>
            void RepaintInternal ( float duration, float targetFactor ) {
                float factor = _repaintMaterial.GetFloat ( kTintFactorPropID );
                
                TweenUtility.KillSafe ( _tween );
                _tween = DOTween.To ( () => factor, ( x ) => {
                    factor = x;
                    _repaintMaterial.SetFloat ( kTintFactorPropID, factor );
                }, targetFactor, duration );
            }

            /// <summary>
            /// Sets the normal factor immediately, without a tween.
            /// </summary>
            void RevertRepaint () {
                _repaintMaterial.SetFloat ( kTintFactorPropID, 0 );
            }
            
            void InitVehicle () {
                var vehicle = UnitySemiSingleton <BaseRaceManager>.I.vehicle;
                Race.MaterialReplacer.Replace ( vehicle, _repaintMaterial );
            }

            void InitPets () {
                Race.MaterialReplacer.ReplacePetsMaterials ( _repaintMaterial );
            }
        }
    }
}
