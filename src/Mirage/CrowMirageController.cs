/*
 * Runs the crow mirage and adjusts the scene around it. After the base instantiation it caches the
 * rain and dripping-rain weather, the pose reaction aspects and the camera follower, and
 * initializes the mirage with the preset. StartMirage adds or reuses a camera follower target on
 * the player vehicle and tweens its influence in. It also switches off the preceding generators
 * and pose reactions, turns dripping rain off and schedules rain. EndMirage reverses each of
 * these, and the dripping-rain state captured at instantiation decides whether that weather comes
 * back.
 */
using DG.Tweening;
using Reactions;
using UnityEngine;
using Weather;
using WunderCameraExtra;
using DALRITRO.Utilities;

namespace Mirage
{
    public class CrowMirageController : BaseMirageController<CrowMirage, CrowMiragePreset, CrowMirageTrigger>
    {
        private static readonly Vector2 kVector2Zero = Vector2.zero;

        [SerializeField]
        [Tooltip("Generators which must be turned off while Mirage is awaiting to be spawned.")]
        private TickableGenerator[] _precedingGenerators;
        [Header("Camera")]
        [SerializeField]
        private Vector2 _followerOffset = new Vector2(0f, 0.25f);
        [SerializeField]
        private Vector2 _followerInfluence = new Vector2(0f, 0.5f);
        [SerializeField]
        private float _followerInDuration = 2f;
        [SerializeField]
        private float _followerOutDuration = 2f;

        private WunderCameraFollower _cameraFollower;
        private BaseFollowerTarget _cameraFollowerTarget;
        private BasePoseReactionAspect[] _poseAspects;
        private WeatherController _weatherController;
        private DrippingRain _drippingWeather;
        private Rain _rainyWeather;
        /// <summary>
        /// Dripping-rain state captured at instantiation; it caps the state restored when the
        /// mirage ends.
        /// </summary>
        private bool _drippingWeatherState;

        protected override WunderCamera.Anchor anchorPosition => WunderCamera.Anchor.Center;

        protected override void InstantiateMirage()
        {
            base.InstantiateMirage();

            InitWeather();

            _poseAspects = UnitySemiSingleton<BaseRaceManager>.I.reactionController.poseAspects;
            
            _mirage.Init(_preset);
            InitCamera();
        }

        private void InitCamera()
        {
            BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;

            _cameraFollower = raceManager.camera.follower;
        }

        protected override void StartMirage(Vector3 point)
        {
            // Same delay the crow waits before appearing, themeFadeOutDelay plus
            // themeFadeOutDuration, so rain starts when the crow shows up.
            float rainyWeatherDelay = _preset.themeFadeOutDelay + _preset.themeFadeOutDuration;

            base.StartMirage(point);

            FadeInFollower();

            SetPrecedingGeneratorsState(false);
            SetRainyWeatherStateIfRequired(true, rainyWeatherDelay);
            SetDrippingWeatherStateIfRequired(false);

            BasePoseReactionAspect.SetState(_poseAspects, false);
        }

        protected override void EndMirage()
        {
            base.EndMirage();

            FadeOutFollower();

            SetPrecedingGeneratorsState(true);
            SetRainyWeatherStateIfRequired(false);
            SetDrippingWeatherStateIfRequired(true);

            BasePoseReactionAspect.SetState(_poseAspects, true);
        }

        private void FadeInFollower()
        {
            // A target left from an earlier run is reused after its running tween is killed, so
            // the new tween below does not compete with the old one.
            if (_cameraFollowerTarget)
            {
                _cameraFollowerTarget.tween.KillSafe();
            }
            else
            {
                Transform playerTransform = UnitySemiSingleton<BaseRaceManager>.I.vehicle.transform;
                _cameraFollowerTarget = _cameraFollower.AddTarget(playerTransform, 
                    kVector2Zero, _followerOffset);
            }

            // Tweens the target's influence from its current value to _followerInfluence, (0, 0.5)
            // by default, over _followerInDuration seconds.
            _cameraFollowerTarget.tween = DOTween.To(() => _cameraFollowerTarget.influence, 
                x => _cameraFollowerTarget.influence = x, _followerInfluence, _followerInDuration);
        }

        private void FadeOutFollower()
        {
            _cameraFollower.RemoveTarget(_cameraFollowerTarget, _followerOutDuration);
            // Cleared so that the next FadeInFollower adds a fresh target instead of reusing the
            // removed one.
            _cameraFollowerTarget = null;
        }

        private void InitWeather()
        {
            BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;
            _weatherController = raceManager.weatherController;

            // A null result, or a weather of another type, leaves these fields null, and the
            // IfRequired setters then do nothing.
            _rainyWeather = _weatherController.Get(WeatherType.Rain) as Rain;
            _drippingWeather = _weatherController.Get(WeatherType.DrippingRain) as DrippingRain;

            if (null != _drippingWeather)
            {
                _drippingWeatherState = _drippingWeather.state;
            }
        }

        private void SetPrecedingGeneratorsState(bool state)
        {
            for (int i = 0, count = _precedingGenerators.Length; i < count; i++)
            {
                _precedingGenerators[i].enabled = state;
            }
        }

        private void SetRainyWeatherState(bool state)
        {
            if (state)
            {
                // Lightning flashes are turned off whenever this method switches rain on.
                _rainyWeather.hasFlash = false;
            }
            _rainyWeather.state = state;
        }

        private void SetRainyWeatherStateIfRequired(bool state, float delay = 0f)
        {
            if (null == _rainyWeather)
            {
                return;
            }

            if (delay > 0f)
            {
                // Deferred through a tween call so the rain switches after delay seconds; a delay
                // of 0 or less switches it at once.
                TweenUtility.DelayedCall(() => SetRainyWeatherState(state), delay);
            }
            else
            {
                SetRainyWeatherState(state);
            }
        }

        private void SetDrippingWeatherStateIfRequired(bool state)
        {
            if (null != _drippingWeather)
            {
                // False during the mirage; at the end it becomes true only if dripping rain was on
                // at instantiation.
                _drippingWeather.state = state && _drippingWeatherState;
            }
        }
    }
}
