/*
 * Backlight element that drives a UI Slider from directional input. UpdateInput routes by slider
 * direction: vertical directions use up and down, and horizontal ones use left and right. Up and
 * right always raise the value, whatever the slider's visual orientation. Each repeat moves the
 * value by a fraction of the range, clamped to the minimum and maximum. Setting accessibility
 * switches both the slider's interactable flag and a raycast graphic that is found lazily when
 * none is serialized.
 */
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UIBacklightSlider : BaseBacklight
{
	#region Fields
	[SerializeField]
	[NormalizedRange]
	private float _normalizedStep = 0.1f;
	[SerializeField]
	private Slider _slider;
	[SerializeField]
	[Optional]
	private Graphic _raycastGraphic;
	#endregion

	#region Properties
	public override bool isAccessible
	{
		get { return _slider.interactable; }
		protected set
		{
			CaptureRaycastGraphic();

			_raycastGraphic.raycastTarget = value;
			_slider.interactable = value;
		}
	}

	public float normalizedValue
	{
		get { return _slider.normalizedValue; }
		set { _slider.normalizedValue = value; }
	}

	private float step
	{
		get
		{
			float min = _slider.minValue;
			// Example: range 0 to 20 with 0.1 gives 2. With whole numbers, a range of 0 to 5 gives
			// 0.5, which is raised to 1 so each press moves the value.
			float step = (_slider.maxValue - min) * _normalizedStep;

			if (_slider.wholeNumbers) step = Mathf.Max(step, 1);

			return step;
		}
	}
	#endregion

	#region Methods
	#region Base
	public sealed override bool UpdateInput(InputPlayer inputPlayer)
	{
		switch (_slider.direction)
		{
			case Slider.Direction.BottomToTop:
			case Slider.Direction.TopToBottom:
				return UpdateInputVertical(inputPlayer);

			case Slider.Direction.LeftToRight:
			case Slider.Direction.RightToLeft:
				return UpdateInputHorizontal(inputPlayer);
		}

		// Any other direction value falls back to vertical handling.
		return UpdateInputVertical(inputPlayer);
	}
	#endregion

	#region Private
	private bool UpdateInputHorizontal(InputPlayer inputPlayer)
	{
		if (inputPlayer.leftRepeat)
		{
			ScaleDownSlider();
			return true;
		}

		if (inputPlayer.rightRepeat)
		{
			ScaleUpSlider();
			return true;
		}

		// Holding a direction without a repeat this frame still counts as handled.
		return inputPlayer.leftHeld || inputPlayer.rightHeld;
	}

	private bool UpdateInputVertical(InputPlayer inputPlayer)
	{
		if (inputPlayer.upRepeat)
		{
			ScaleUpSlider();
			return true;
		}

		if (inputPlayer.downRepeat)
		{
			ScaleDownSlider();
			return true;
		}

		return inputPlayer.upHeld || inputPlayer.downHeld;
	}

	private void ScaleUpSlider()
	{
		float max = _slider.maxValue;
		_slider.value = Mathf.Min(_slider.value + step, max);
	}

	private void ScaleDownSlider()
	{
		float min = _slider.minValue;
		_slider.value = Mathf.Max(_slider.value - step, min);
	}

	private void CaptureRaycastGraphic()
	{
		// Fallback order is the serialized graphic, then the slider's targetGraphic, then a
		// Graphic on the slider's own object, which is also stored back as targetGraphic.
		if (null == _raycastGraphic)
		{
			_raycastGraphic = _slider.targetGraphic;
			if (null == _raycastGraphic)
			{
				_raycastGraphic = _slider.GetComponent<Graphic>();
				_slider.targetGraphic = _raycastGraphic;
			}
		}
	}
	#endregion
	#endregion
}
