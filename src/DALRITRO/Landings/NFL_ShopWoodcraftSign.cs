/*
 * Activates the sign's GameObject on request, with no matching disable.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class NFL_ShopWoodcraftSign : MonoBehaviour
	{
		public void Enable()
		{
			this.gameObject.SetActive(true);
		}
	}
}
