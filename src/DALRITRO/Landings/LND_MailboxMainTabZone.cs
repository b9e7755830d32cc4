/*
 * Input zone for the mailbox's main tab. Opening shows the current backlight, or the default one
 * when there is none, and closing hides it. A direction press goes to the current backlight's
 * route only when ShowBacklightIfNotActive on the current backlight returns false. Back closes the
 * whole mailbox.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

namespace DALRITRO.Landings
{
	public class LND_MailboxMainTabZone : LND_MailboxTabZoneBase
	{
		public override ZoneName zoneName				{ get { return ZoneName.MailboxMain; } }


		public override void OnOpen()
		{
			base.OnOpen();

			ShowCurrentOrDefaultTabBacklight();
		}


		public override void OnClose()
		{
			base.OnClose();

			HideBacklight();
		}


		public override void UpdateInput()
		{
			// The current backlight gets first claim on input; otherwise only the first pressed of
			// left, right, up, down and back is handled.
			if (CheckCurrentBacklightInput())
				return;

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

			if (inputPlayer.back)
			{
				Input_Back();
				return;
			}
		}


		private void Input_Left()
		{
			var currentBacklight = this.currentBacklight;

			// A false result sends the press to the left neighbour on the current backlight's
			// route.
			if (!ShowBacklightIfNotActive(currentBacklight, true))
				ShowBacklightIfNotActive(currentBacklight.route.left, true);
		}


		private void Input_Right()
		{
			var currentBacklight = this.currentBacklight;

			if (!ShowBacklightIfNotActive(currentBacklight, true))
				ShowBacklightIfNotActive(currentBacklight.route.right, true);
		}


		private void Input_Up()
		{
			var currentBacklight = this.currentBacklight;

			if (!ShowBacklightIfNotActive(currentBacklight, true))
				ShowBacklightIfNotActive(currentBacklight.route.up, true);
		}


		private void Input_Down()
		{
			var currentBacklight = this.currentBacklight;

			if (!ShowBacklightIfNotActive(currentBacklight, true))
				ShowBacklightIfNotActive(currentBacklight.route.down, true);
		}


		private void Input_Back()
		{
			// Unlike the other tab zones, back here closes the mailbox instead of switching tabs.
			_mailbox.Close();
		}
	}
}
