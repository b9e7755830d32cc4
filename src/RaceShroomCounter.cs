/*
 * Shroom counter that moves a right-edge marker to the counter text's estimated width after each
 * update.
 */
using UnityEngine;

public class RaceShroomCounter : ShroomCounter
{
	[SerializeField] private FloatVariable _glyphWidth;
	[SerializeField] private RectTransform _rightEdge;

	private bool _isOk;

	protected override void Awake()
	{
		base.Awake();

		_isOk = null != _glyphWidth;
	}

	private void OnValidate()
	{
		_isOk = null != _glyphWidth;
	}

	protected override void UpdateCounter(int value)
	{
		base.UpdateCounter(value);

		if (_isOk)
		{
			// The width is the character count times the glyph width: 3 characters at 12 give x =
			// 36. Without a glyph width asset, the marker is left where it is.
			var textWidth = _countText.text.Length * (float)(BaseVariable<float>)_glyphWidth;
			var position = _rightEdge.anchoredPosition;
			position.x = textWidth;
			_rightEdge.anchoredPosition = position;
		}
	}
}
