/*
 * Mountain variant of the mirage controller. At instantiation it initialises its subordinates,
 * passes the mirage its preset and a feedback callback that is re-raised as onFeedback, and caches
 * the pose reaction aspects. While the mirage runs, subordinates receive the span, the cloudy
 * weather's visibility check is off, the tree generators are forced off and pose reactions are
 * disabled. EndMirage switches these back on.
 */
using UnityEngine;

using DALRITRO.Utilities;

using Weather;

namespace Mirage {

    public class MountainMirageController : BaseMirageController <MountainMirage, MountainMiragePreset, MountainMirageTrigger> {
        
        [ SerializeField ]
        BaseMirageSubordinate [] _subordinates = null;
        [ SerializeField ]
        IrregularEnvironmentGeneratorController _treesGeneratorContoller = null;
        
        // Reactions
        Reactions.BasePoseReactionAspect [] _poseAspects = null;

        public event System.Action onFeedback = null;

        /// <summary>
        /// Subordinates and pose aspects are set up only here, so StartMirage and EndMirage rely on
        /// the mirage having been instantiated.
        /// </summary>
        protected override void InstantiateMirage () {
            base.InstantiateMirage ();
            
            InitSubordinates ();
            
            _mirage.Init ( _preset, RaiseOnFeedback );
            _poseAspects = UnitySemiSingleton <BaseRaceManager>.I.reactionController.poseAspects;
        }

        /// <summary>
        /// The base step runs first, so gameplay is already off and the mirage spawned before
        /// subordinates and weather are changed.
        /// </summary>
        protected override void StartMirage ( Vector3 point ) {
            base.StartMirage ( point );
            
            BeginSubordinates ( _subordinates, point );
            SetCloudyWeatherStateIfRequired ( false );

            _treesGeneratorContoller.ForceGeneratorsState ( false );
            _treesGeneratorContoller.enabled = false;
            
            Reactions.BasePoseReactionAspect.SetState ( _poseAspects, false );
        }

        /// <summary>
        /// Only the tree generators are forced back on. The tree controller's own enabled flag,
        /// cleared in StartMirage, is not changed here.
        /// </summary>
        protected override void EndMirage () {
            base.EndMirage ();
            
            EndSubordinates ( _subordinates );
            SetCloudyWeatherStateIfRequired ( true );
            
            _treesGeneratorContoller.ForceGeneratorsState ( true );
            
            Reactions.BasePoseReactionAspect.SetState ( _poseAspects, true );
        }
        
        void RaiseOnFeedback () {
            DelegateUtility.InvokeSafe ( onFeedback );
        }
        
        void InitSubordinates () {
            for ( int i = 0, c = _subordinates.Length; i < c; i++ ) {
                _subordinates [i].Init ();
            }
        }
        
        /// <summary>
        /// Looks the weather up on every call. Nothing happens when there is no cloudy entry or it
        /// is not a Cloudy.
        /// </summary>
        void SetCloudyWeatherStateIfRequired ( bool state ) {
            Cloudy cloudyWeather = UnitySemiSingleton <BaseRaceManager>.I.weatherController.Get ( WeatherType.Cloudy ) as Cloudy;
            if ( null != cloudyWeather ) {
                cloudyWeather.checkVisibility = state;
            }
        }
    }
}
