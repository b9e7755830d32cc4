/*
 * Backlight element wrapping a UI Toggle, which the use action flips. Toggle and Set change the
 * state only while the element is accessible. Accessibility is the toggle's interactable flag, and
 * setting it also switches a raycast graphic. That graphic is chosen lazily: the serialized one,
 * then the toggle's target graphic, then a Graphic on the toggle itself.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UIBacklightToggle : BaseBacklight
{
	#region Fields
	[SerializeField]
	private Toggle _toggle;
	[SerializeField]
	[Optional]
	private Graphic _raycastGraphic;
	#endregion

	#region Properties
	public override bool isAccessible
	{
		get { return _toggle.interactable; }
		protected set
		{
			CaptureRaycastGraphic();

			_raycastGraphic.raycastTarget = value;
			_toggle.interactable = value;
		}
	}

	public bool isOn
	{
		get { return _toggle.isOn; }
	}
	#endregion
	
	#region Methods
	public void Toggle()
	{
		if (isAccessible) _toggle.isOn = !_toggle.isOn;
	}

	public void Set(bool isOn)
	{
		if (isAccessible) _toggle.isOn = isOn;
	}

	#region override BaseBacklight
	public sealed override bool UpdateInput(InputPlayer inputPlayer)
	{
		// Use is consumed even when the toggle is not accessible and its state does not change.
		if (inputPlayer.use)
		{
			Toggle();
			return true;
		}

		return false;
	}
	#endregion

	#region Private
	private void CaptureRaycastGraphic()
	{
		if (null == _raycastGraphic)
		{
			_raycastGraphic = _toggle.targetGraphic;
			if (null == _raycastGraphic)
			{
				_raycastGraphic = _toggle.GetComponent<Graphic>();
				_toggle.targetGraphic = _raycastGraphic;
			}
		}
	}
	#endregion
	#endregion
}
