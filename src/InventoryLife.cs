/*
 * Shows one life icon, swapping its image between the full and the empty sprite according to the
 * flag passed to Fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryLife : MonoBehaviour
{
    [SerializeField]
    private Sprite _fullLifeSprite = default;

    [SerializeField]
    private Sprite _emptyLifeSprite = default;

    [SerializeField]
    private Image _image = default;

    public void Fill(bool isFilled)
    {
        _image.sprite = isFilled ? _fullLifeSprite : _emptyLifeSprite;
    }
}
