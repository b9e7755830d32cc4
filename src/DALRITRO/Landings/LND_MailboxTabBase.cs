using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Base of a mailbox tab. The mailbox calls Init once, then Open and Close as the player moves
	/// between tabs.
	/// </summary>
	public abstract class LND_MailboxTabBase : MonoBehaviour
	{
		[SerializeField]
		protected CanvasGroup _canvasGroup;

		/// <summary>
		/// Static, shared by all tabs; subscribers must remove their handlers themselves.
		/// </summary>
		public static event System.Action<MailboxTabName> onTabOpen;

		public abstract MailboxTabName tabName { get; }

		public abstract void Init(LND_Mailbox owner);

		public abstract void Open();

		public abstract void Close();

		public virtual void OnMailboxOpen() {}

		/// <summary>
		/// Called by the mailbox when it is destroyed, so tabs can release their subscriptions.
		/// </summary>
		public virtual void OnDestroyManual() {}

		protected void RaiseOnTabOpenEvent()
		{
			onTabOpen?.Invoke(tabName);
		}
	}
}
