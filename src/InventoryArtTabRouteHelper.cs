/*
 * Links the art tab's slots into navigation routes as rows of three. SetSlotRoutes walks the slots
 * in order and stops at the first inaccessible one, then wraps that leading run end to end.
 */
using UnityEngine;

public class InventoryArtTabRouteHelper
{
	private const int kRowLength = 3;
	private readonly InventoryBacklightSlot[] _slots;

	public InventoryArtTabRouteHelper(InventoryBacklightSlot[] slots)
	{
		_slots = slots;
	}

	public void SetSlotRoutes(bool upDown = true)
	{
		for (int i = 0, count = _slots.Length; i < count; i++)
		{
			InventoryBacklightSlot slot = _slots[i];
			if (!slot.isAccessible)
			{
				// Slot i is the first inaccessible slot, so i - 1 is the last of the leading run.
				// For example, with slot 4 inaccessible, slot 0's left goes to slot 3 and slot 3's
				// right goes to slot 0. A run of one slot gets no loop.
				SetLoopedRoute(i - 1);
				return;
			}

			BacklightRoute route = slot.backlight.route;
			route.left = GetBacklightIfAccessible(i - 1);
			route.right = GetBacklightIfAccessible(i + 1);
			if (upDown)
			{
				route.down = GetBacklightIfAccessible(i + kRowLength);
				route.up = GetBacklightIfAccessible(i - kRowLength);
			}
		}
	}

	private BaseBacklight GetBacklightIfAccessible(int slotID)
	{
		if (slotID < 0 || slotID >= _slots.Length) return null;
		InventoryBacklightSlot slot = _slots[slotID];
		if (!slot.isAccessible) return null;
		return slot.backlight;
	}

	private void SetLoopedRoute(int lastSlotID)
	{
		if (lastSlotID <= 0 || lastSlotID >= _slots.Length) return;

		BaseBacklight firstBacklight = _slots[0].backlight;
		BaseBacklight lastBacklight = _slots[lastSlotID].backlight;

		firstBacklight.route.left = lastBacklight;
		lastBacklight.route.right = firstBacklight;
	}
}
