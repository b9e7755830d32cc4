/*
 * Image tip that swaps between an active and a passive sprite, both looked up for the current
 * input type from optional containers. The image stays shown in either state as long as the tip is
 * enabled and not omitted.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DoubleImageTip : BaseImageTip
{
	[FormerlySerializedAs("activeTipContainer")]
	[SerializeField]
	[Optional]
	private TipContainer _activeTipContainer = null;

	[FormerlySerializedAs("passiveTipContainer")]
	[SerializeField]
	[Optional]
	private TipContainer _passiveTipContainer = null;

	private Sprite _activeSprite = null;
	private Sprite _passiveSprite = null;

	protected override void UpdateInputTypeInternal(InputType inputType)
	{
		_activeSprite = TipContainerHelper.GetSpriteSafe(_activeTipContainer, inputType);
		_passiveSprite = TipContainerHelper.GetSpriteSafe(_passiveTipContainer, inputType);
		// Both sprites are cached so SetActive and SetPassive can switch without another lookup.
		SetSprite(_isActive ? _activeSprite : _passiveSprite);
	}

	public override void Enable(bool isEnabled)
	{
		_isEnabled = isEnabled;
		SetGameObjectActive(isEnabled && !_isOmitted);
	}

	public override void SetActive()
	{
		_isActive = true;
		SetSprite(_activeSprite);

		if(_isEnabled && !_isOmitted)
		{
			SetGameObjectActive(true);
		}
	}

	public override void SetPassive()
	{
		_isActive = false;
		SetSprite(_passiveSprite);

		if (_isEnabled && !_isOmitted)
		{
			SetGameObjectActive(true);
		}

	}

	private void SetSprite(Sprite sprite)
	{
		CaptureRenderer();
		_image.sprite = sprite;
		// No sprite hides the Image instead of drawing an empty one.
		_image.enabled = null != sprite;
	}
}
