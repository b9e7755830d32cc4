/*
 * SpriteRenderer tip holding cached active and passive sprites, looked up per input type from
 * optional containers. Unlike the Image variant, SetActive and SetPassive only swap the sprite.
 * Game object activity changes only through Enable, which shows it only when the tip is enabled
 * and not omitted.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class DoubleSpriteRendererTip : BaseSpriteRendererTip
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
	}

	public override void SetPassive()
	{
		_isActive = false;
		SetSprite(_passiveSprite);
	}

	private void SetSprite(Sprite sprite)
	{
		CaptureRenderer();
		_spriteRenderer.sprite = sprite;
		// A null sprite disables the renderer.
		_spriteRenderer.enabled = null != sprite;
	}
}
