/*
 * SpriteRenderer counterpart of SingleImageTip: one container gives the sprite for each input
 * type, and the game object is shown only while the tip is enabled, active and not omitted.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class SingleSpriteRendererTip : BaseSpriteRendererTip
{
	[FormerlySerializedAs("tipContainer")]
	[SerializeField]
	private TipContainer _tipContainer = null;

	protected override void Awake()
	{
		// Must precede base.Awake, since its OnOmittedStateChanged call runs Enable, which hides
		// the object unless already active.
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
		if (_isEnabled && !_isOmitted)
		{
			SetGameObjectActive(true);
		}
	}

	public override void SetPassive()
	{
		_isActive = false;
		if (_isEnabled && !_isOmitted)
		{
			SetGameObjectActive(false);
		}
	}

	private void SetSprite(Sprite sprite)
	{
		CaptureRenderer();
		_spriteRenderer.sprite = sprite;
		_spriteRenderer.enabled = null != sprite;
	}
}
