using System;
using UnityEngine;

/// <summary>
/// The three sprites of a button: as it rests, under the pointer and while pressed.
/// </summary>
[Serializable]
public class ButtonSpritePreset
{
	[SerializeField]
	private Sprite _normal;

	[SerializeField]
	private Sprite _hover;

	[SerializeField]
	private Sprite _pressed;

	public Sprite normal
	{
		get { return _normal; }
	}

	public Sprite hover
	{
		get { return _hover; }
	}

	public Sprite pressed
	{
		get { return _pressed; }
	}
}
