/*
 * Drives the shop scene: on start it preloads the landing scene, initializes zones, generates the
 * shelves, then sets up tabs and input routing before playing the door sound, and Leave returns to
 * that landing scene.
 */
using Rewired.ComponentControls;
using DALRITRO.Items;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Shops
{
	public class ShopManager : BaseSceneManager<ShopManager>
	{
		public const int kMaxItemCount = 10;
		
		[Header("Shop")]
		[SerializeField]
		private SceneNameStableEnum _landingSceneName;

		[SerializeField]
		protected ShopTabSwitcher _tabSwitcher;

		[SerializeField]
		private ShopInputHelper _routeHelper;

		[SerializeField]
		private ShopShelfGenerator _shelfGen;

		[SerializeField]
		private BaseGameUIAudioClipPreset _doorOpenSound;

		protected override void StartInternal()
		{
			SceneLoadManager.I.PreloadSceneAsync(_landingSceneName.value);

			_zoneManager.Init();
			_shelfGen.Generate();

			_tabSwitcher.Init();
			_routeHelper.Init(_zoneManager);

			_doorOpenSound.Play();
		}

		public void Leave()
		{
			// Master volume is set to zero before the scene switch, so shop audio is muted while
			// the landing scene loads.
			GameplayMixerManager.I.server.masterVolume = 0.0f;
			SceneLoadManager.I.LoadScene(_landingSceneName.value);
		}
	}
}
