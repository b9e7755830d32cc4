/*
 * Whale variant of the mirage controller. At instantiation it initialises subordinates, caches the
 * tornado, cloudy and windy weather objects with their current states, and initialises the mirage
 * with an appear callback that is re-raised as onAppear. StartMirage switches those weathers and
 * the pose reactions off. EndMirage sets each weather back to the state recorded at instantiation,
 * so a weather that was off then stays off.
 */
using UnityEngine;

using DALRITRO.Utilities;

using Weather;

namespace Mirage {

    public class WhaleMirageController : BaseMirageController <WhaleMirage, WhaleMiragePreset, WhaleMirageTrigger> {
        
        [ SerializeField ]
        BaseMirageSubordinate [] _subordinates = null;

        public event System.Action onAppear = null;
        
        // Reactions
        Reactions.BasePoseReactionAspect [] _poseAspects = null;
        
        // Weather Controllers,
        WeatherController _weatherController = null;
        BaseTornado _tornadoWeather = null;
        Cloudy _cloudyWeather = null;
        Windy _windyWeather = null;

        // Weather States,
        bool _tornadoState = false;
        /// <summary>
        /// These flags are recorded once, in InitWeather, and are not refreshed before the mirage
        /// ends.
        /// </summary>
        bool _cloudyState = false;
        bool _windyState = false;

        protected override void InstantiateMirage () {
            base.InstantiateMirage ();
            
            InitSubordinates ();
            InitWeather ();
            
            _poseAspects = UnitySemiSingleton <BaseRaceManager>.I.reactionController.poseAspects;
            
            _mirage.Init ( _preset, RaiseOnAppear );
        }
        
        protected override void StartMirage ( Vector3 point ) {
            base.StartMirage ( point );
            
            BeginSubordinates ( _subordinates, point );
            
            SetTornadoWeatherStateIfRequired ( false );
            SetCloudyWeatherStateIfRequired ( false );
            SetWindyWeatherStateIfRequired ( false );
            
            Reactions.BasePoseReactionAspect.SetState ( _poseAspects, false );
        }

        protected override void EndMirage () {
            base.EndMirage ();
            
            EndSubordinates ( _subordinates );
            
            SetTornadoWeatherStateIfRequired ( true );
            SetCloudyWeatherStateIfRequired ( true );
            SetWindyWeatherStateIfRequired ( true );
            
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
        
        /// <summary>
        /// A weather that is missing or of another type leaves its field null and its recorded
        /// state false, and the matching setter then does nothing.
        /// </summary>
        void InitWeather () {
            BaseRaceManager raceManager = DALRITRO.Utilities.UnitySemiSingleton <BaseRaceManager>.I;
            _weatherController = raceManager.weatherController;
            
            // Obtaining Weather Controllers (one per each used weather),
            _tornadoWeather = _weatherController.Get ( WeatherType.Tornado ) as BaseTornado;
            _cloudyWeather = _weatherController.Get ( WeatherType.Cloudy ) as Cloudy;
            _windyWeather = _weatherController.Get ( WeatherType.Windy ) as Windy;

            // Obtaining State of Weather Controllers if they are valid,
            if ( null != _tornadoWeather ) {
                _tornadoState = _tornadoWeather.state;
            }
            if ( null != _cloudyWeather ) {
                _cloudyState = _cloudyWeather.state;
            }
            if ( null != _windyWeather ) {
                _windyState = _windyWeather.state;
            }
        }
        
        /// <summary>
        /// With false the result is always false. With true it is the recorded state: if cloudy was
        /// off at instantiation, visibility checking stays off. The flag written is
        /// checkVisibility, while the recorded value comes from state.
        /// </summary>
        void SetCloudyWeatherStateIfRequired ( bool state ) {
            if ( null != _cloudyWeather ) {
                _cloudyWeather.checkVisibility = state && _cloudyState;
            }
        }
        
        void SetTornadoWeatherStateIfRequired ( bool state ) {
            if ( null != _tornadoWeather ) {
                _tornadoWeather.state = state && _tornadoState;
            }
        }

        void SetWindyWeatherStateIfRequired ( bool state ) {
            if ( null != _windyWeather ) {
                _windyWeather.state = state && _windyState;
            }
        }
    }
}
