using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The flag of the landing's mailbox: raised while unread letters wait.
	/// </summary>
	public class LND_MailboxFlagController : MonoBehaviour
	{
		[SerializeField]
		private GameObject _raisedFlag;

		[SerializeField]
		private GameObject _loweredFlag;

		public void Init(LND_MailboxManager manager)
		{
			bool hasUnreadLetters = 0 < manager.unreadLetterCount;
			_raisedFlag.SetActive(hasUnreadLetters);
			_loweredFlag.SetActive(!hasUnreadLetters);
		}
	}
}
