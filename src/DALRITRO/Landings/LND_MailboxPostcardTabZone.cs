/*
 * Input zone for the postcard tab: the mailbox close backlight is locked while the tab is open,
 * and closing hides the highlight and unlocks it. Back returns to the main tab.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

namespace DALRITRO.Landings
{
	public class LND_MailboxPostcardTabZone : LND_MailboxTabZoneBase
	{
		public override ZoneName zoneName { get { return ZoneName.MailboxPostcard; } }


		public override void OnOpen()
		{
			_mailboxCloseBacklight.Lock();
		}


		public override void OnClose()
		{
			HideBacklight();
			_mailboxCloseBacklight.Unlock();
		}


		public override void UpdateInput()
		{
			if (CheckCurrentBacklightInput())
				return;

			if (inputPlayer.back)
			{
				Input_Back();
				return;
			}
		}


		private void Input_Back()
		{
			_mailbox.OpenTab(MailboxTabName.Main, true);
		}
	}
}
