/*
 * Shared base for the race's stages. Preinit stores the common data and takes the manager, camera
 * and weather controller from the race manager singleton. Subclasses use these from Run onward, so
 * Preinit must run before any other member here.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace ALDAREX
{
	public abstract class ALDAREX_BaseStage : MonoBehaviour
	{
		#region Fields

		/// <summary>
		/// Property IDs are looked up once, so later SetFloat calls skip the string lookup.
		/// </summary>
		protected static readonly int kSunnyForcePropID = Shader.PropertyToID("_SunnyForce");
		protected static readonly int kShadeForcePropID = Shader.PropertyToID("_ShadeForce");

		/// <summary>
		/// Forces 0 and 1 are the two ends of the shader blend; subclasses use them when resetting
		/// materials or making them fully dark.
		/// </summary>
		protected const float kAmbienceMinAlpha = 0f;
		protected const float kMaterialMinForce = 0f;
		protected const float kMaterialMaxForce = 1f;

		protected CommonData _commonData;
		protected ALDAREX_Manager _manager;
		protected WunderCamera _camera;
		protected Weather.WeatherController _weatherController;

		#endregion



		#region Methods

		public virtual void Preinit(CommonData commonData)
		{
			_commonData = commonData;

			BaseRaceManager raceManager = UnitySemiSingleton<BaseRaceManager>.I;
			_manager = raceManager as ALDAREX_Manager;
			_camera = _manager.camera;
			_weatherController = raceManager.weatherController;
			ThrowIf.Object.IsNull(_manager, "RaceManager is not of type {0}", typeof(ALDAREX_Manager));
		}

		public abstract void Run();
		protected void StartLightning()
		{
			_commonData.lightning.state = true;
		}

		protected void HideAmbience()
		{
			SpriteRenderer[] ambienceRenderers = _commonData.ambienceRenderers;
			for (int i = 0, cnt = ambienceRenderers.Length; i < cnt; i++)
			{
				ambienceRenderers[i].enabled = false;
			}
		}

		#endregion
	}
}
