/*
 * Rebuilds controller navigation between the highlights in the world zone for four unlock stages.
 * Each mode unlocks the highlights in play, clears every route and rewires its up, down, left and
 * right neighbours. It then adds unlocked highlights to the world zone of the input zone manager
 * and removes locked ones. Clearing before assigning keeps directions from an earlier mode from
 * carrying over.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class NFL_WorldRouteHelper : MonoBehaviour
	{
		[SerializeField] private InputZoneManager _zoneManager;

		[SerializeField] private BaseBacklight _callboardBacklight;
		[SerializeField] private BaseBacklight _shopBacklight;
		[SerializeField] private BaseBacklight _pointerBacklight;
		[SerializeField] private BaseBacklight _repairBoxBacklight;
		[SerializeField] private BaseBacklight _inventoryBagBacklight;
		[SerializeField] private BaseBacklight _mailboxBacklight;

		/// <summary>
		/// The shop is the only unlocked highlight and has no neighbours. It is not added to the
		/// zone here, so this mode leaves its zone membership as it was.
		/// </summary>
		public void SetShopOnly()
		{
			_shopBacklight.Unlock();
			_shopBacklight.route.Clear();

			_callboardBacklight.Lock();
			_callboardBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _callboardBacklight);

			_repairBoxBacklight.Lock();
			_repairBoxBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _repairBoxBacklight);

			_inventoryBagBacklight.Lock();
			_inventoryBagBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _inventoryBagBacklight);

			_mailboxBacklight.Lock();
			_mailboxBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _mailboxBacklight);

			_pointerBacklight.Lock();
			_pointerBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _pointerBacklight);
		}

		/// <summary>
		/// Same as SetShopOnly, with the callboard as the only unlocked highlight.
		/// </summary>
		public void SetCallboardOnly()
		{
			_callboardBacklight.Unlock();
			_callboardBacklight.route.Clear();

			_shopBacklight.Lock();
			_shopBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _shopBacklight);

			_repairBoxBacklight.Lock();
			_repairBoxBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _repairBoxBacklight);

			_inventoryBagBacklight.Lock();
			_inventoryBagBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _inventoryBagBacklight);

			_mailboxBacklight.Lock();
			_mailboxBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _mailboxBacklight);

			_pointerBacklight.Lock();
			_pointerBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _pointerBacklight);
		}

		/// <summary>
		/// Same layout as SetAll without the callboard. The shop's left and the mailbox's right
		/// point at each other instead of at the callboard, and the repair box's left leads to the
		/// mailbox.
		/// </summary>
		public void SetAllWithoutCallboard()
		{
			_callboardBacklight.Lock();
			_callboardBacklight.route.Clear();
			_zoneManager.RemoveBacklight(ZoneName.World, _callboardBacklight);

			_shopBacklight.Unlock();
			var baseRoute = _shopBacklight.route;
			baseRoute.Clear();
			// Both down and right lead from the shop to the repair box.
			baseRoute.down = _repairBoxBacklight;
			baseRoute.left = _mailboxBacklight;
			baseRoute.right = _repairBoxBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _shopBacklight);

			// Backlights unlocked here are re-added to the zone, so ones removed by an earlier
			// mode return to the world zone.
			_repairBoxBacklight.Unlock();
			var repairBoxRoute = _repairBoxBacklight.route;
			repairBoxRoute.Clear();
			repairBoxRoute.up = _shopBacklight;
			repairBoxRoute.left = _mailboxBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _repairBoxBacklight);

			_inventoryBagBacklight.Unlock();
			var inventoryBagRoute = _inventoryBagBacklight.route;
			inventoryBagRoute.Clear();
			inventoryBagRoute.down = _shopBacklight;
			inventoryBagRoute.left = _shopBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _inventoryBagBacklight);

			_mailboxBacklight.Unlock();
			var mailboxRoute = _mailboxBacklight.route;
			mailboxRoute.Clear();
			mailboxRoute.right = _shopBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _mailboxBacklight);

			// The pointer is an entry point: it leads right to the mailbox, but no route in this
			// mode leads back to it.
			_pointerBacklight.Unlock();
			var pointerRoute = _pointerBacklight.route;
			pointerRoute.Clear();
			pointerRoute.right = _mailboxBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _pointerBacklight);
		}

		/// <summary>
		/// Full layout: a left-to-right chain of pointer, mailbox, callboard and shop. The repair
		/// box is reached from the shop by down or right, and the inventory bag leads down to the
		/// shop.
		/// </summary>
		public void SetAll()
		{
			_callboardBacklight.Unlock();
			var callboardRoute = _callboardBacklight.route;
			callboardRoute.Clear();
			callboardRoute.left = _mailboxBacklight;
			callboardRoute.right = _shopBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _callboardBacklight);

			_shopBacklight.Unlock();
			var shopRoute = _shopBacklight.route;
			shopRoute.Clear();
			shopRoute.down = _repairBoxBacklight;
			shopRoute.left = _callboardBacklight;
			shopRoute.right = _repairBoxBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _shopBacklight);

			_repairBoxBacklight.Unlock();
			var repairBoxRoute = _repairBoxBacklight.route;
			repairBoxRoute.Clear();
			repairBoxRoute.up = _shopBacklight;
			repairBoxRoute.left = _callboardBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _repairBoxBacklight);

			// The bag's down and left both go to the shop; no route leads into the bag, so it only
			// serves as a starting point.
			_inventoryBagBacklight.Unlock();
			var inventoryBagRoute = _inventoryBagBacklight.route;
			inventoryBagRoute.Clear();
			inventoryBagRoute.down = _shopBacklight;
			inventoryBagRoute.left = _shopBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _inventoryBagBacklight);

			_mailboxBacklight.Unlock();
			var mailboxRoute = _mailboxBacklight.route;
			mailboxRoute.Clear();
			mailboxRoute.right = _callboardBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _mailboxBacklight);

			_pointerBacklight.Unlock();
			var pointerRoute = _pointerBacklight.route;
			pointerRoute.Clear();
			pointerRoute.right = _mailboxBacklight;
			_zoneManager.AddBacklight(ZoneName.World, _pointerBacklight);
		}
	}
}
