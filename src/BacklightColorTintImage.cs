/*
 * Shows the backlight by tinting an Image between two colors rather than toggling the object;
 * mobile builds skip the change.
 */
using UnityEngine;
using UnityEngine.UI;

public class BacklightColorTintImage : BacklightSprite
{
    [SerializeField]
    private Image _image;
    [SerializeField]
    private Color _normal =
        new Color(1, 1, 1, 0.3f);
    [SerializeField]
    private Color _highlighted =
        new Color(1, 1, 1, 0.6f);
    public override bool isActive
    {
        // Active only while the color equals _highlighted exactly.
        get { return _image.color == _highlighted; }
    }
    public override void SetActive(bool isActive)
    {
        if (!DALRITRO.Utilities.ApplicationUtility.isMobile)
            _image.color = isActive ? _highlighted : _normal;
    }
}
