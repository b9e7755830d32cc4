using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// Before a race, reminds the player who has no task picked to choose one on the callboard.
	/// The reminder counts the times it was skipped in the save slot: it is off until the count is
	/// reset (once the callboard is known) and gives up after Consts.TaskReminder.MaxSkipCount
	/// skips.
	/// </summary>
	public class LND_TaskReminder : MonoBehaviour
	{
		private static int skipCount
		{
			get { return SaveManager.I.activeSlot.taskReminderSkipCount; }
			set { SaveManager.I.activeSlot.taskReminderSkipCount = value; }
		}

		/// <summary>
		/// True when the reminder is on, not yet skipped too often, and no main quest is picked.
		/// </summary>
		public bool isRequired
		{
			get
			{
				int count = skipCount;
				return count >= Consts.TaskReminder.MinSkipCount
					&& count < Consts.TaskReminder.MaxSkipCount
					&& !QuestManager.I.hasMainQuest;
			}
		}

		/// <summary>
		/// Asks with the popup; confirming opens the callboard (the caller's choice), declining
		/// counts a skip.
		/// </summary>
		public void Show(System.Action onConfirm, System.Action onDecline)
		{
			PopupWindow.I.Open(Consts.TaskReminder.PopupTitle, onConfirm, () =>
			{
				skipCount = skipCount + 1;
				onDecline.InvokeSafe();
			}, ButtonName.Yes, ButtonName.No);
		}

		public void ResetSkipCount()
		{
			skipCount = Consts.TaskReminder.MinSkipCount;
		}

		public void Disable()
		{
			skipCount = Consts.TaskReminder.DefaultSkipCount;
		}
	}
}
