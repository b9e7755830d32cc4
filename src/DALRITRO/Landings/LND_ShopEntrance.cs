using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The landing's way into the biome's shop: its world button's press loads the shop scene, as
	/// the shop's Leave loads the landing back.
	/// </summary>
	public class LND_ShopEntrance : MonoBehaviour
	{
		[SerializeField]
		private SceneNameStableEnum _shopSceneName;

		public void Enter()
		{
			// Muted before loading, so the landing's audio does not carry over into the change.
			GameplayMixerManager.I.server.masterVolume = 0.0f;
			SceneLoadManager.I.LoadScene(_shopSceneName.value);
		}
	}
}
