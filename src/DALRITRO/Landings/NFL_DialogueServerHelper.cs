/*
 * Unlocks dialogue servers as the scene moves through its phases; every handler only unlocks and
 * none locks. Both presentation phases unlock the same cut-scene server, and OnUsual and
 * OnAfterCallboardPresentation unlock the same pair.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class NFL_DialogueServerHelper : MonoBehaviour
	{
		[SerializeField] private LND_BaseDialogueServer _cutSceneServer;
		[SerializeField] private LND_BaseDialogueServer _bossServer;
		[SerializeField] private LND_BaseDialogueServer _questServer;
		[SerializeField] private LND_BaseDialogueServer _randomServer;

		public void OnUsual()
		{
			_questServer.Unlock();
			_randomServer.Unlock();
		}

		public void OnBeforeBoss()
		{
			_bossServer.Unlock();
		}

		public void OnShopPresentation()
		{
			_cutSceneServer.Unlock();
		}

		public void OnAfterShopPresentation()
		{
			_randomServer.Unlock();
		}

		public void OnCallboardPresentation()
		{
			_cutSceneServer.Unlock();
		}

		public void OnCallboardPresentationEnd()
		{
			_questServer.Unlock();
		}

		public void OnAfterCallboardPresentation()
		{
			_questServer.Unlock();
			_randomServer.Unlock();
		}
	}
}
