using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// The landing's mailbox flag (kept apart from the core half, which builds without it).
	/// </summary>
	public abstract partial class LND_Manager<T>
	{
		[SerializeField]
		protected LND_MailboxFlagController _mailboxFlagController;

		partial void InitMailboxFlag(LND_MailboxManager mailbox)
		{
			_mailboxFlagController.Init(mailbox);
		}
	}
}
