using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The envelope on the main tab that shows the postcard on sale.
	/// </summary>
	public class LND_MailboxMainTabEnvelope : MonoBehaviour
	{
		[SerializeField]
		private Image _previewImage;

		public void UpdateView(LND_PostcardPreset postcard)
		{
			_previewImage.sprite = postcard.previewSprite;
		}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}
	}
}
