/*
 * Input zone for the mailbox's friend tab, where a back backlight and per-friend backlights are
 * navigated by direction. On open, every direction of the back backlight's route points at the
 * zone's default backlight. The zone then highlights the back backlight if it is active, otherwise
 * the first friend backlight marked current, otherwise the default one. A direction press goes to
 * the current backlight's route only when ShowBacklightIfNotActive on the current backlight
 * returns false. Back returns to the main tab, and closing clears the back routes and hides the
 * highlight.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

namespace DALRITRO.Landings
{
	public class LND_MailboxFriendTabZone : LND_MailboxTabZoneBase
	{
		[SerializeField]
		private BaseBacklight						_backBacklight;
		[SerializeField]
		private BaseBacklight[]						_friendBacklights;


		public override ZoneName zoneName			{ get { return ZoneName.MailboxFriend; } }


		private void SetBackBacklightRoutes()
		{
			var route = _backBacklight.route;
			var defaultBacklight = this.defaultBacklight;
			route.up = defaultBacklight;
			route.down = defaultBacklight;
			route.left = defaultBacklight;
			route.right = defaultBacklight;
		}


		private void ClearBackBacklightRoutes()
		{
			_backBacklight.route.Clear();
		}


		protected void ShowBackOrFriendBacklight()
		{
			if (_backBacklight.isActive)
			{
				currentBacklight = _backBacklight;
				return;
			}

			var i = 0;
			var n = _friendBacklights.Length;
			for (; i<n; ++i)
			{
				var backlight = _friendBacklights[i];
				if (backlight.isCurrent)
				{
					ShowBacklight(backlight);
					return;
				}
			}

			// Reached when neither the back backlight is active nor any friend backlight is
			// current.
			ShowDefaultBacklight(false);
		}


		public override void OnOpen()
		{
			// The base call runs first so the mailbox close backlight's routes are set before the
			// back backlight's routes.
			base.OnOpen();

			SetBackBacklightRoutes();
			ShowBackOrFriendBacklight();
		}


		public override void OnClose()
		{
			base.OnClose();

			ClearBackBacklightRoutes();
			HideBacklight();
		}


		public override void UpdateInput()
		{
			// The current backlight gets first claim on input; after that only the first pressed
			// of left, right, up, down and back is handled in an update.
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
			// When the first call returns false, the press moves to the left neighbour on the
			// current backlight's route.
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
			_mailbox.OpenTab(MailboxTabName.Main, true);
		}
	}
}
