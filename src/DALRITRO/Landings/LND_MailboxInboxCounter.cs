using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The number of unread letters on the main tab; hidden while there are none.
	/// </summary>
	public class LND_MailboxInboxCounter : MonoBehaviour
	{
		[SerializeField]
		private Text _text;

		public void SetCount(int count)
		{
			_text.text = count.ToString();
			gameObject.SetActive(0 < count);
		}
	}
}
