/*
 * Shared base for the mailbox tab input zones, holding the mailbox and its close backlight.
 * Opening points every direction of the close backlight's route at the zone's default backlight,
 * and closing clears that route. Only overrides that call the base methods get this wiring.
 */
using UnityEngine;
using Rewired;
using DG.Tweening;

namespace DALRITRO.Landings
{
	public abstract class LND_MailboxTabZoneBase : InputZone
	{
		[SerializeField]
		protected LND_Mailbox						_mailbox;
		[SerializeField]
		protected BaseBacklight						_mailboxCloseBacklight;


		protected void ShowCurrentOrDefaultTabBacklight()
		{
			var currentBacklight = this.currentBacklight;
			// With no current backlight the zone's default backlight is shown instead.
			if (null != currentBacklight)
				currentBacklight.Show();
			else
				ShowDefaultBacklight(false);
		}


		public override void OnOpen()
		{
			SetCloseBacklightRoutes();
		}


		public override void OnClose()
		{
			ClearCloseBacklightRoutes();
		}


		private void SetCloseBacklightRoutes()
		{
			var route = _mailboxCloseBacklight.route;
			var defaultBacklight = this.defaultBacklight;
			route.up = defaultBacklight;
			route.down = defaultBacklight;
			route.left = defaultBacklight;
			route.right = defaultBacklight;
		}


		private void ClearCloseBacklightRoutes()
		{
			_mailboxCloseBacklight.route.Clear();
		}
	}
}
