/*
 * Base for objects that react to pointer clicks from the event system; OnPointerClick does nothing
 * here. The static interactableStateChanged event is shared by every subclass, and
 * ChangeInteractableState raises it with the new value.
 */
using UnityEngine;
using DALRITRO.Utilities;
using UnityEngine.EventSystems;

public class DDE_ClickableObject : MonoBehaviour, IPointerClickHandler
{
    protected static event System.Action<bool> interactableStateChanged;

    public virtual void OnPointerClick(PointerEventData eventData)
    {
    }

    protected void ChangeInteractableState(bool isInteractable)
    {
        DelegateUtility.InvokeSafe(interactableStateChanged, isInteractable);
    }
}
