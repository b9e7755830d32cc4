/*
 * Drives directional navigation between the art tab's slots, which sit in rows of three. Init
 * registers each slot's backlight with the zone. OnOpen points the back-close backlight at the
 * first accessible slot and the front-close backlight at the rightmost accessible slot of the
 * first row, then highlights a default slot. OnClose clears those routes and hides the lit slot.
 * Moves follow the routes stored on the current backlight.
 */
using DG.Tweening;
using UnityEngine;

using BitStrap;
using DALRITRO.Utilities;

public class InventoryArtTabZone : InventoryTabZone
{
	[SerializeField]
	private InventoryBacklightSlot[] _slots;

	private const int kDefaultSlotIndex = 0;
	private const int kRowLength = 3;

	public override ZoneName zoneName { get { return ZoneName.InventoryArtTab; } }

	public override void Init(InputZoneManager owner)
	{
		base.Init(owner);
		AddSlotBacklights();
	}

	private void AddSlotBacklights()
	{
		for (int i = 0, count = _slots.Length; i < count; i++)
		{
			BaseBacklight slotBacklight = _slots[i].backlight;
			AddBacklight(slotBacklight);
		}
	}

	/// <summary>
	/// Does nothing while the tab backlight is lit. Otherwise it lights the first accessible slot
	/// flagged as current, falling back to slot 0 only if that slot is accessible. In either case
	/// the front-close highlight is hidden first, so only one highlight is shown.
	/// </summary>
	protected void ShowDefaultSlotBacklight()
	{
		if (this._tabBacklight != null && this._tabBacklight.isActive)
		{
			return;
		}

		for (int i = 0, count = _slots.Length; i < count; i++)
		{
			InventoryBacklightSlot slot = this._slots[i];
			if (!slot.isAccessible || !slot.backlight.isCurrent)
			{
				continue;
			}

			this.HideBacklight(this._frontCloseBacklight);
			this.ShowBacklight(slot.backlight);
			return;
		}

		InventoryBacklightSlot firstSlot = this._slots[kDefaultSlotIndex];
		if (!firstSlot.isAccessible)
		{
			return;
		} 

		this.HideBacklight(this._frontCloseBacklight);
		this.ShowBacklight(firstSlot.backlight);
	}

	/// <summary>
	/// Every direction from the back-close backlight leads to the first accessible slot. With no
	/// accessible slot, its routes stay as they were.
	/// </summary>
	protected void SetBackCloseBacklightRoutes()
	{
		for (int i = 0, count = _slots.Length; i < count; i++)
		{
			InventoryBacklightSlot slot = _slots[i];
			if (!slot.isAccessible) continue;

			BaseBacklight firstBacklight = slot.backlight;
			this._backCloseBacklight.route.up = firstBacklight;
			this._backCloseBacklight.route.down = firstBacklight;
			this._backCloseBacklight.route.left = firstBacklight;
			this._backCloseBacklight.route.right = firstBacklight;

			return;
		}
	}

	protected void SetFrontCloseBacklightRoutes()
	{
		// Scans the first row from right to left (indices 2, 1, 0), so the front-close backlight's
		// down and left reach the rightmost accessible slot. It reads _slots[2] directly, so at
		// least kRowLength slots are expected.
		for (int i = kRowLength - 1; i >= 0; i--)
		{
			InventoryBacklightSlot slot = _slots[i];
			if (!slot.isAccessible) continue;

			BaseBacklight slotBacklight = slot.backlight;
			this._frontCloseBacklight.route.down = slotBacklight;
			this._frontCloseBacklight.route.left = slotBacklight;
			return;
		}
	}

	protected void ClearBackCloseBacklightRoutes()
	{
		this._backCloseBacklight.route.Clear();
	}

	protected void ClearFrontCloseBacklightRoutes()
	{
		this._frontCloseBacklight.route.Clear();
	}

	private void HideSlotBacklight()
	{
		for (int i = 0, count = _slots.Length; i < count; i++)
		{
			InventoryBacklightSlot slot = _slots[i];
			if (!slot.backlight.isActive) continue;
			HideBacklight( slot.backlight );
			return;
		}
	}

	public override void OnOpen()
	{
		base.OnOpen();
		
		SetBackCloseBacklightRoutes();
		SetFrontCloseBacklightRoutes();
		ShowDefaultSlotBacklight();
	}

	public override void OnClose()
	{
		base.OnClose();

		ClearBackCloseBacklightRoutes();
		ClearFrontCloseBacklightRoutes();
		HideSlotBacklight();
	}

	protected override void UpdateInputInternal()
	{
		// Directions are checked in the order up, down, left, right, and only one is handled per
		// frame, so a held diagonal moves vertically only.
		if (inputPlayer.upRepeat)
		{
			Input_Up();
			return;
		}

		if (inputPlayer.downRepeat)
		{
			Input_Down();
			return;
		}

		if (inputPlayer.leftRepeat)
		{
			Input_Left();
			return;
		}

		if (inputPlayer.rightRepeat)
		{
			Input_Right();
			return;
		}
	}

	private void Input_Up()
	{
		ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.up);
	}

	private void Input_Down()
	{
		ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.down);
	}

	private void Input_Left()
	{
		ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.left);
	}

	private void Input_Right()
	{
		ShowCurrentBacklightOrGivenWithSound(currentBacklight.route.right);
	}
}
