/*
 * Wraps an inventory art item whose visibility is switched by canvas group alpha rather than by
 * deactivation, and whose optional animator runs only while it is shown.
 */
using UnityEngine;

public class InventoryArtSlotItem : MonoBehaviour
{
    [SerializeField]
    private ArtNameStableEnum _artName = default;

    [SerializeField]
    private CanvasGroup _canvasGroup = default;

    [SerializeField, Optional]
    private Animator _animator = default;

    public ArtName artName
    {
        get
        {
            return _artName.value;
        }
    }

    public void Show()
    {
        _canvasGroup.alpha = 1.0f;
        // The animator is optional, so both Show and Hide skip it when it is unassigned.
        if (_animator != null)
        {
            _animator.enabled = true;
        }
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0.0f;
        if (_animator != null)
        {
            _animator.enabled = false;
        }
    }
}
