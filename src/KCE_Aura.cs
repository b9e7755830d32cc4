/*
 * Holds two sprite renderers tinted per laser colour. Init copies the pixel and glow colours for
 * four colour indices from the preset and hides the aura. After that, UpdateColor picks stored
 * entries by colour index, and Enable and Disable switch both renderers together.
 */
using UnityEngine;

public class KCE_Aura : MonoBehaviour
{
	[SerializeField] private SpriteRenderer _sharp = null;
	[SerializeField] private SpriteRenderer _soft = null;

	[SerializeField] private KCE_LaserColorsPreset _colorsPreset = null;

	private bool _isEnabled = false;

	private Color[] _sharpColors = new Color[4];
	private Color[] _softColors = new Color[4];

	public bool isEnabled => _isEnabled;

	public void Init()
	{
		GetColorsFromLaserPreset();
		Disable();
	}

	private void GetColorsFromLaserPreset()
	{
		for(int i = 0; i < _sharpColors.Length; ++i)
		{
			// Casting i relies on colours 0 to 3 matching the array slots, and UpdateColor indexes
			// the arrays the same way.
			KCE_Color e = (KCE_Color)i;
			var c = _colorsPreset[e];

			_sharpColors [i] = c.pixelColor;
			_softColors[i] = c.glowColor;
		}
	}

	public void UpdateColor(KCE_Color color)
	{
		_sharp.color = _sharpColors[(int)color];
		_soft.color = _softColors[(int)color];
	}

	public void Enable()
	{
		_sharp.enabled = true;
        _soft.enabled = true;
        _isEnabled = true;
	}

    public void Disable()
    {
		_sharp.enabled = false;
        _soft.enabled = false;
        _isEnabled = false;
    }
}
