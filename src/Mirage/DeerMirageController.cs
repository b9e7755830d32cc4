/*
 * Runs the deer mirage and adjusts the scene around it. After the base instantiation it
 * initializes each subordinate, caches the cloudy and sakura weather and the pose reaction
 * aspects, and initializes the mirage with the preset and a callback that raises onFeedback.
 * StartMirage begins the subordinates at the spawn point, turns off the cloudy visibility check,
 * turns sakura on, stops the tree generators and disables pose reactions. EndMirage undoes these,
 * returning sakura to the state it had at instantiation.
 */
using System;
using UnityEngine;
using Weather;
using WunderCameraExtra;
using Reactions;
using DALRITRO.Utilities;

namespace Mirage
{
    /// <summary>
    /// Class which is responsible for mirage which is 
    /// scrolling horizontally on the screen.
    /// </summary>
    public class DeerMirageController : BaseMirageController<DeerMirage, DeerMiragePreset, DeerMirageTrigger>
    {
        [SerializeField]
        private BaseMirageSubordinate[] _subordinates;
        [SerializeField]
        private IrregularEnvironmentGeneratorController _treesGeneratorContoller;

        private BasePoseReactionAspect[] _poseAspects;
        private WeatherController _weatherController;
        private Cloudy _cloudyWeather;
        private Sakura _sakuraWeather;
        /// <summary>
        /// Sakura state captured at instantiation; it is what sakura returns to after the mirage.
        /// </summary>
        private bool _sakuraState;

        /// <summary>
        /// Raised when the deer reaches the middle of the screen, through the callback handed to
        /// the mirage in InstantiateMirage.
        /// </summary>
        public event Action onFeedback;

        protected override void InstantiateMirage() 
        {
            base.InstantiateMirage();

            InitSubordinates();
            InitWeather();

            _mirage.Init(_preset, RaiseOnFeedback);

            _poseAspects = UnitySemiSingleton<BaseRaceManager>.I.reactionController.poseAspects;
        }

        protected override void StartMirage(Vector3 point)
        {
            base.StartMirage(point);

            BeginSubordinates(_subordinates, point);

            SetCloudyWeatherStateIfRequired(false);
            SetSakuraWeatherStateIfRequired(true);

            _treesGeneratorContoller.ForceGeneratorsState(false);
            // The tree generator controller itself is disabled too; EndMirage only forces the
            // generators back on.
            _treesGeneratorContoller.enabled = false;

            BasePoseReactionAspect.SetState(_poseAspects, false);
        }

        protected override void EndMirage()
        {
            base.EndMirage();

            EndSubordinates(_subordinates);

            SetCloudyWeatherStateIfRequired(true);
            SetSakuraWeatherStateIfRequired(false);

            _treesGeneratorContoller.ForceGeneratorsState(true);

            BasePoseReactionAspect.SetState(_poseAspects, true);
        }

        private void RaiseOnFeedback()
        {
            onFeedback.InvokeSafe();
        }

        // Custom mirage component stuff
        private void InitSubordinates()
        {
            for (int i = 0, count = _subordinates.Length; i < count; i++)
            {
                _subordinates[i].Init();
            }
        }
        // !~Custom mirage component stuff

        private void InitWeather()
        {
            BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;
            _weatherController = raceManager.weatherController;

            _cloudyWeather = _weatherController.Get(WeatherType.Cloudy) as Cloudy;
            _sakuraWeather = _weatherController.Get(WeatherType.Sakura) as Sakura;

            if (null != _sakuraWeather)
            {
                _sakuraState = _sakuraWeather.state;
            }
        }

        // Weather fix stuff
        private void SetCloudyWeatherStateIfRequired(bool state)
        {
            if (null != _cloudyWeather)
            {
                // Only the visibility check is toggled; the cloudy weather's own state is left as
                // it is.
                _cloudyWeather.checkVisibility = state;
            }
        }

        private void SetSakuraWeatherStateIfRequired(bool state)
        {
            if (null != _sakuraWeather)
            {
                // True throughout the mirage; afterwards it falls back to the state captured at
                // instantiation.
                _sakuraWeather.state = state || _sakuraState;
            }
        }
        // !~Weather fix stuff
    }
}
