/*
 * Input zone for the mailbox letter tab. While the tab has no unlocked letters, opening highlights
 * the begin-mailing backlight and every direction leads back to it. The scrollbar backlight then
 * gets its turn at input, before back and Select/Start are checked. Back returns to the friend
 * tab, and Select or Start triggers the tab's buy-next-letter button. On close the highlight stays
 * only if the back backlight is the active one.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

namespace DALRITRO.Landings
{
	public class LND_MailboxLetterTabZone : LND_MailboxTabZoneBase
	{
		[SerializeField]
		private LND_MailboxLetterTab				_tab;
		[SerializeField]
		private BaseBacklight						_backBacklight;
		[SerializeField]
		private BaseBacklight						_beginMailingBacklight;
		[SerializeField]
		private BaseBacklight						_scrollbarBacklight;


		public override ZoneName zoneName { get { return ZoneName.MailboxLetter; } }


		public override void OnOpen()
		{
			base.OnOpen();

			if (!_tab.hasLettersAndUnlocked)
				ShowBacklight(_beginMailingBacklight);
		}


		public override void OnClose()
		{
			base.OnClose();

			HideBacklightIfNotBackBacklight();
		}


		private void HideBacklightIfNotBackBacklight()
		{
			if (!_backBacklight.isActive)
				HideBacklight();
		}


		public override void UpdateInput()
		{
			if (CheckCurrentBacklightInput())
				return;

			// Directions are handled here only while the tab lacks unlocked letters; otherwise
			// they fall through to the scrollbar backlight.
			if (!_tab.hasLettersAndUnlocked)
			{
				if (inputPlayer.left)
				{
					Input_Left();
					return;
				}

				if (inputPlayer.right)
				{
					Input_Right();
					return;
				}

				if (inputPlayer.up)
				{
					Input_Up();
					return;
				}

				if (inputPlayer.down)
				{
					Input_Down();
					return;
				}
			}

			if (_scrollbarBacklight.UpdateInput(inputPlayer))
				return;

			if (inputPlayer.back)
			{
				Input_Back();
				return;
			}

			// Select and Start both call the buy-next-letter button's press handler directly.
			if (inputPlayer.GetButtonDown((int) Button.Select) || inputPlayer.GetButtonDown((int) Button.Start))
			{
				Input_Write();
				return;
			}
		}


		private void Input_Left()
		{
			ShowBacklightIfNotActive(_beginMailingBacklight, true);
		}


		private void Input_Right()
		{
			ShowBacklightIfNotActive(_beginMailingBacklight, true);
		}


		private void Input_Up()
		{
			ShowBacklightIfNotActive(_beginMailingBacklight, true);
		}


		private void Input_Down()
		{
			ShowBacklightIfNotActive(_beginMailingBacklight, true);
		}


		private void Input_Back()
		{
			_mailbox.OpenTab(MailboxTabName.Friend, true);
		}


		private void Input_Write()
		{
			_tab.buyNextLetterButton.OnButtonPress();
		}
	}
}
