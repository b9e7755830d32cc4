/*
 * Extends a backlight button couple with an optional middle button. Showing or hiding the
 * backlight also lights the middle button and switches its tip between active and passive. When
 * the base input handling declines, the use action presses the middle button.
 */
using UnityEngine;

public class UIBacklightButtonTriplet : BaseBacklightButtonCouple
{
	#region Fields
	[SerializeField]
	protected UIBacklightButton _middle;
	#endregion

	#region Properties
	public UIBacklightButton middle { get { return _middle; } }
	#endregion

	#region Methods
	public override void ShowBacklight()
	{
		base.ShowBacklight();

		if (null != _middle)
		{
			_middle.ShowBacklight();
			_middle.SetTipActive();
			_middle.EnableTip();
		}
	}

	public override void HideBacklight()
	{
		base.HideBacklight();

		if (null != _middle)
		{
			_middle.HideBacklight();
			_middle.SetTipPassive();
		}
	}

	public override bool UpdateInput(InputPlayer inputPlayer)
	{
		// Base handling takes priority. Use reaches the middle only when the base returns false,
		// and it counts as handled even when no middle button is assigned.
		bool handled = base.UpdateInput(inputPlayer);

		if (!handled && inputPlayer.use)
		{
			OnMiddle();

			return true;
		}

		return handled;
	}

	private void OnMiddle()
	{
		if (null != _middle) _middle.Press();
	}
	#endregion
}
