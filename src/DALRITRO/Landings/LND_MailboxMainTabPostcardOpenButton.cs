using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Shown once the postcard is bought: pressing it opens the postcard tab.
	/// </summary>
	public class LND_MailboxMainTabPostcardOpenButton : MonoBehaviour
	{
		[SerializeField]
		private Image _image;

		private LND_Mailbox _mailbox;

		public void Init(LND_Mailbox mailbox, LND_PostcardPreset postcard)
		{
			_mailbox = mailbox;
			_image.sprite = postcard.previewSprite;
		}

		public void Enable()
		{
			gameObject.SetActive(true);
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}

		public void OnButtonPress()
		{
			_mailbox.OpenTab(MailboxTabName.Postcard);
		}
	}
}
