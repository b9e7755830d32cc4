/*
 * Handles keyboard or gamepad input while the notification popup is the active zone. The zone has
 * a single backlight, which Init registers and makes current and OnOpen shows. Each frame,
 * UpdateInput first gives the current backlight a chance to handle input. Otherwise back closes
 * the shared PopupWindow, and any direction only re-shows the one backlight, since there is
 * nothing else to move to.
 */
using UnityEngine;

public class NotificationZone : InputZone
{
	public override ZoneName zoneName { get { return ZoneName.Notification; } }

	[SerializeField]
	private BaseBacklight _backlight;

	private PopupWindow _popup;

	public override void Init(InputZoneManager owner)
	{
		base.Init(owner);

		_popup = PopupWindow.I;

		AddBacklight(_backlight);

		currentBacklight = _backlight;
	}

	/// <summary>
	/// Overridden with an empty body, so the pointer leaving a backlight causes no change in this
	/// zone.
	/// </summary>
	public override void OnPointerExit(int backlightID)
	{
	}

	public override void OnOpen()
	{
		ShowBacklight(_backlight);
	}

	public override void OnClose()
	{
		HideBacklight();
	}

	public override void UpdateInput()
	{
		// When the backlight handles input this frame, no directional or back input is processed.
		if (CheckCurrentBacklightInput())
		{
			return;
		}

		// The else-if chain checks back first, then left, right, up and down, so at most one
		// action runs per frame.
		if (inputPlayer.back)
		{
			Input_Back();
		}
		else if (inputPlayer.left)
		{
			Input_Left();
		}
		else if (inputPlayer.right)
		{
			Input_Right();
		}
		else if (inputPlayer.up)
		{
			Input_Up();
		}
		else if (inputPlayer.down)
		{
			Input_Down();
		}
	}

	private void Input_Back()
	{
		// PopupWindow.Close takes the right-button path, so the right callback runs too.
		_popup.Close();
	}

	private void Input_Right()
	{
		ShowNotificationBacklight();
	}

	private void Input_Left()
	{
		ShowNotificationBacklight();
	}

	private void Input_Up()
	{
		ShowNotificationBacklight();
	}

	private void Input_Down()
	{
		ShowNotificationBacklight();
	}

	private void ShowNotificationBacklight()
	{
		ShowBacklightIfNotActive(_backlight, true);
	}
}
