using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The note of the pet inventory that shows the description of the pet in focus.
	/// </summary>
	public class LND_PetInventoryNote : MonoBehaviour
	{
		[SerializeField]
		private Localization.Localizable _localizable;

		public void Show(string localizationKey)
		{
			this.gameObject.SetActive(true);
			_localizable.Refresh(localizationKey);
		}

		public void Hide()
		{
			this.gameObject.SetActive(false);
		}
	}
}
