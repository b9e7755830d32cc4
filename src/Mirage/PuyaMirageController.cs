/*
 * Puya variant of the mirage controller. It initialises the mirage with its preset and an appear
 * callback that is re-raised as onAppear. While the mirage runs, it gives subordinates the span
 * and disables a set of ticking generators and the pose reactions. EndMirage restores all three.
 */
using UnityEngine;

using DALRITRO.Utilities;

namespace Mirage {

    public class PuyaMirageController : BaseMirageController <PuyaMirage, PuyaMiragePreset, PuyaMirageTrigger> {
        
        /// <summary>
        /// In this code these generators are switched off only at StartMirage and back on at
        /// EndMirage.
        /// </summary>
        [ SerializeField, Tooltip ( "Generators which must be turned off while Mirage is awaiting to be spawned." ) ]
        TickableGenerator [] _precedingGenerators = null;
        [ SerializeField ]
        BaseMirageSubordinate [] _subordinates = null;

        public event System.Action onAppear = null;
        
        // Reactions
        Reactions.BasePoseReactionAspect [] _poseAspects = null;

        /// <summary>
        /// Subordinates and pose aspects are ready before the mirage itself is initialised.
        /// </summary>
        protected override void InstantiateMirage () {
            base.InstantiateMirage ();
            
            InitSubordinates ();
            
            _poseAspects = UnitySemiSingleton <BaseRaceManager>.I.reactionController.poseAspects;
            
            _mirage.Init ( _preset, RaiseOnAppear );
        }
        
        /// <summary>
        /// The base step runs first, spawning the mirage and disabling gameplay before the
        /// Puya-specific changes.
        /// </summary>
        protected override void StartMirage ( Vector3 point ) {
            base.StartMirage ( point );
            
            BeginSubordinates ( _subordinates, point );
            SetPrecedingGeneratorsState ( false );
            
            Reactions.BasePoseReactionAspect.SetState ( _poseAspects, false );
        }
        
        protected override void EndMirage () {
            base.EndMirage ();
            
            EndSubordinates ( _subordinates );
            SetPrecedingGeneratorsState ( true );
            
            Reactions.BasePoseReactionAspect.SetState ( _poseAspects, true );
        }

        void RaiseOnAppear () {
            DelegateUtility.InvokeSafe ( onAppear );
        }
        
        void InitSubordinates () {
            for ( int i = 0, c = _subordinates.Length; i < c; i++ ) {
                _subordinates [i].Init ();
            }
        }
        
        void SetPrecedingGeneratorsState ( bool state ) {
            for ( int i = 0, c = _precedingGenerators.Length; i < c; i++ ) {
                _precedingGenerators [i].enabled = state;
            }
        }
    }
}
