/*
 * Puts the scene straight into its post-intro state. When the run isn't an intro, Preinit sets
 * ground slices to instant mode, loads the ash surface onto the ground path, disables the intro
 * generators and hides the ambience. Run enables gameplay generation and headlights, starts the
 * boss audio, sets the camera bounds at once and applies full darkness. It then starts the cloudy
 * weather, snow and lightning, and OnDestroy sets the darkness back to 0.
 */
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_UsualStage : ALDAREX_BaseStage
	{
		[SerializeField]
		private TickableGenerator[] _introGenerators;
		[SerializeField]
		private SimplePathGenerator _groundPathGenerator;
		[SerializeField]
		private BaseProceduralSegmentGenerator _ashSurfaceGenerator;

		private void OnDestroy()
		{
			ResetMaterials();
		}

		public override void Preinit(CommonData commonData)
		{
			base.Preinit(commonData);

			// In the intro this stage leaves setup to ALDAREX_IntroStage and only puts the final state
			// in place on a replay.
			if (commonData.isIntro == false)
			{
				commonData.groundSharedData.mode = FB_SurfaceSliceSharedData.Mode.Instant;

				InitGroundPath();
				DisableIntroGenerators();
				HideAmbience();
			}
		}

		public override void Run()
		{
			_manager.EnableGameplayGeneration();
			_manager.SetVehicleHeadlightState(state: true);
			_commonData.audioController.RunBoss();

			SetCameraBounds();
			SetFullDarkness();
			StartCloudyWeather();
			StartSnowWeather();
			StartLightning();
		}

		private void InitGroundPath()
		{
			_groundPathGenerator.Init();
			_groundPathGenerator.LoadGenerator(_ashSurfaceGenerator);
		}

		private void DisableIntroGenerators()
		{
			foreach (var generator in _introGenerators)
			{
				generator.enabled = false;
			}
		}

		private void SetCameraBounds()
		{
			// Set at once; the intro morphs the camera to the same bounds over
			// _cameraTransitionDuration instead.
			_camera.bounds = _commonData.beachCameraBounds.bounds;
		}

		private void StartCloudyWeather()
		{
			Weather.Cloudy cloudy = _weatherController.Get(Weather.WeatherType.Cloudy) as Weather.Cloudy;
			if (cloudy)
			{
				cloudy.state = true;
			}
		}

		private void StartSnowWeather()
		{
			Weather.Snow snow = _weatherController.Get(Weather.WeatherType.Snow) as Weather.Snow;
			if (snow)
			{
				// Prewarm is on here, unlike in the intro, which turns it off.
				snow.SetPrewarmState(true);
				snow.state = true;
			}
		}

		private void SetFullDarkness()
		{
			foreach (var material in _commonData.darknessMaterials)
			{
				// ShadeForce goes straight to 1, the value the intro's darkness transition ends
				// on.
				material.SetFloat(kShadeForcePropID, kMaterialMaxForce);
			}
		}

		private void ResetMaterials()
		{
			foreach (var material in _commonData.darknessMaterials)
			{
				material.SetFloat(kShadeForcePropID, kMaterialMinForce);
			}
		}
	}
}
