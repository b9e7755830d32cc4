using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// The in-game table's button leading to the full game's page; the button's onClick calls
	/// OpenFullGamePage.
	/// </summary>
	public class IngameFullGameButton : MonoBehaviour
	{
		public void OpenFullGamePage()
		{
			VendorManager.I.vendor.OpenFullAppPage();
		}
	}
}
