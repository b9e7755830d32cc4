/*
 * Turns clicks on one fridge door into open and close requests for the linked DDE_Fridge, gated by
 * the search state the scene manager broadcasts. The serialized action is flipped to its opposite
 * before each send, so it stores the last request sent and alternates on every click.
 */
using DALRITRO.Utilities;
using UnityEngine.EventSystems;

public class DDE_FridgePart : DDE_ClickableObject
{
    [UnityEngine.SerializeField]
    private DDE_Fridge.Action _currentAction;
    [UnityEngine.SerializeField]
    private DDE_Fridge _fridge;
    /// <summary>
    /// False until the manager raises searchStateChanged with true, so earlier clicks are ignored.
    /// </summary>
    private bool _isInteractable;

    private void Awake()
    {
        UnitySemiSingleton<DDE_Manager>.I.searchStateChanged += OnSearchStateChanged;
    }

    private void OnDestroy()
    {
        if(!UnitySemiSingleton<DDE_Manager>.isDestroyed)
        {
            UnitySemiSingleton<DDE_Manager>.I.searchStateChanged -= OnSearchStateChanged;
        }
    }

    private void OnSearchStateChanged(bool isInteractable)
    {
        _isInteractable = isInteractable;
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        if(!_isInteractable)
        {
            return;
        }

        // Example: a part serialized with TopClose sends TopOpen on its first click and TopClose
        // on its second. None is not flipped and reaches the fridge as None.
        switch(_currentAction)
        {
            case DDE_Fridge.Action.TopClose:
                _currentAction = DDE_Fridge.Action.TopOpen;
                break;
            case DDE_Fridge.Action.TopOpen:
                _currentAction = DDE_Fridge.Action.TopClose;
                break;
            case DDE_Fridge.Action.BotOpen:
                _currentAction = DDE_Fridge.Action.BotClose;
                break;
            case DDE_Fridge.Action.BotClose:
                _currentAction = DDE_Fridge.Action.BotOpen;
                break;
        }
        _fridge.ClickOnFridgePart(_currentAction);
    }
}
