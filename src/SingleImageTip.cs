/*
 * Image tip with one sprite per input type. It starts active and is shown only while enabled,
 * active and not omitted, so going passive hides the whole game object.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SingleImageTip : BaseImageTip
{
	[FormerlySerializedAs("tipContainer")]
	[SerializeField]
	protected TipContainer _tipContainer = null;

	protected override void Awake()
	{
		// Set before base.Awake, whose Enable call needs the tip to count as active to show it.
		_isActive = true;
		base.Awake();
	}	

	protected override void UpdateInputTypeInternal(InputType inputType)
	{
		Sprite sprite = _tipContainer.GetSprite(inputType);
		SetSprite(sprite);
	}

	public override void Enable(bool isEnabled)
	{
		_isEnabled = isEnabled;
		bool isGameObjectActive = isEnabled && _isActive && !_isOmitted;
		SetGameObjectActive(isGameObjectActive);
	}

	public override void SetActive()
	{
		_isActive = true;
		if(_isEnabled && !_isOmitted)
		{
			SetGameObjectActive(true);
		}
	}

	public override void SetPassive()
	{
		_isActive = false;
		if(_isEnabled && !_isOmitted)
		{
			SetGameObjectActive(false);
		}
	}

	protected void SetSprite(Sprite sprite)
	{
		CaptureRenderer();
		_image.sprite = sprite;
		_image.enabled = null != sprite;
	}
}
