/*
 * Base input zone for a single inventory tab. OnOpen picks the current backlight and enables tips
 * on the front-close and other-tab backlights but not on this tab's own; OnClose disables them.
 * UpdateInput is sealed, so every tab checks input in the same order, and subclasses add handling
 * in UpdateInputInternal.
 */
using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;

public abstract class InventoryTabZone : InputZone
{
	[SerializeField]
	private InventoryTabBase _tab;
	[SerializeField]
	protected BaseBacklight _backCloseBacklight;
	[SerializeField]
	protected BaseBacklight _frontCloseBacklight;
	[SerializeField]
	protected BaseBacklight _tabBacklight;
	[SerializeField]
	protected BaseBacklight[] _otherTabBacklights;

	public override void OnOpen()
	{
		UpdateCurrentBacklight();
		this._frontCloseBacklight.EnableTip();
		this._tabBacklight.DisableTip();
		EnableOtherTabTips();
	}

	public override void OnClose()
	{
		this._frontCloseBacklight.DisableTip();
		DisableOtherTabTips();
	}

	private void UpdateCurrentBacklight()
	{
		// Priority goes to the front-close backlight, then the first active other-tab backlight,
		// then this tab's backlight. If none is active, currentBacklight keeps its previous value.
		if (this._frontCloseBacklight.isActive)
		{
			this.currentBacklight = this._frontCloseBacklight;
			return;
		}

		for (int i = 0, count = _otherTabBacklights.Length; i < count; i++)
		{
			BaseBacklight otherTabBacklight = _otherTabBacklights[i];
			if (otherTabBacklight.isActive)
			{
				this.currentBacklight = otherTabBacklight;
				return;
			}
		}

		if (this._tabBacklight.isActive)
		{
			this.currentBacklight = this._tabBacklight;
			return;
		}
	}

	private void EnableOtherTabTips()
	{
		for (int i = 0, count = _otherTabBacklights.Length; i < count; i++)
		{
			BaseBacklight backlight = _otherTabBacklights[i];
			backlight.EnableTip();
		}
	}

	private void DisableOtherTabTips()
	{
		for (int i = 0, count = _otherTabBacklights.Length; i < count; i++)
		{
			BaseBacklight backlight = _otherTabBacklights[i];
			backlight.DisableTip();
		}
	}

	public sealed override void UpdateInput()
	{
		// Input consumed by the current backlight ends the frame. Tab switching and closing come
		// next, so UpdateInputInternal runs only when none of these fired.
		if (CheckCurrentBacklightInput())
		{
			return;
		}

		if (inputPlayer.GetButtonDown(44) ||
			inputPlayer.GetButtonDown(45))
		{
			Input_OpenNextTab();
			return;
		}

		if (inputPlayer.back || inputPlayer.GetButtonDown(26))
		{
			Input_Close();
			return;
		}

		UpdateInputInternal();
	}

	protected virtual void UpdateInputInternal() { }

	private void Input_OpenNextTab()
	{
		this._tab.inventory.OpenNextTab();
	}

	private void Input_Close()
	{
		this._tab.inventory.Close();
	}
}
