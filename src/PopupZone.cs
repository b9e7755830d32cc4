/*
 * Drives input for the two-button popup. Init registers a left and a right backlight and makes the
 * right one current, and OnOpen highlights it. Left and right move the highlight between the
 * buttons. Back closes the shared PopupWindow, which follows the right button's path.
 */
using UnityEngine;

public class PopupZone : InputZone
{
	public override ZoneName zoneName { get { return ZoneName.Popup; } }

	[SerializeField]
	private BaseBacklight _leftBacklight;

	[SerializeField]
	private BaseBacklight _rightBacklight;

	private PopupWindow _popup;

	public override void Init(InputZoneManager owner)
	{
		base.Init(owner);

		_popup = PopupWindow.I;

		AddBacklight(_leftBacklight);
		AddBacklight(_rightBacklight);

		// The right button is the default selection, matching the backlight that OnOpen shows.
		currentBacklight = _rightBacklight;
	}

	public override void OnOpen()
	{
		ShowBacklight(_rightBacklight);
	}

	public override void OnClose()
	{
		HideBacklight();
	}

	public override void UpdateInput()
	{
		if (CheckCurrentBacklightInput())
		{
			return;
		}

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
	}

	private void Input_Back()
	{
		_popup.Close();
	}

	private void Input_Right()
	{
		// Presumably keeps the current backlight if one is active; otherwise it shows the given
		// one with a sound.
		ShowCurrentBacklightOrGivenWithSound(_rightBacklight);
	}

	private void Input_Left()
	{
		ShowCurrentBacklightOrGivenWithSound(_leftBacklight);
	}
}
