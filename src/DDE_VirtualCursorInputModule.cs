/*
 * Feeds a virtual cursor into Unity's event system alongside the usual mouse handling. After the
 * base Process, it raycasts from the cursor position each frame with its own pointer data and
 * sends move events. On the primary player's use input, it sends a pointer click to the first
 * object hit. Nothing happens while the cursor is disabled or not updating input.
 */
using UnityEngine;
using DALRITRO.Utilities;
using UnityEngine.EventSystems;

public class DDE_VirtualCursorInputModule : MouseControllableInputModule
{
    /// <summary>
    /// A fixed pointer id, so GetPointerData returns the same PointerEventData every frame instead
    /// of creating a new one.
    /// </summary>
    private const int kGamePadCursorId = 101;
    [SerializeField]
    private DDE_VirtualCursor _virtualCursor;
    private PointerEventData _pointerData;
    private RaycastResult _raycastResult;

    public override void Process()
    {
        base.Process();
        if(!_virtualCursor.isEnabled || !_virtualCursor.inputUpdate)
        {
            return;
        }

        // "true" mean create new PointerEventData, if it's doesn't exist.
        GetPointerData(kGamePadCursorId, out _pointerData, true);
        _pointerData.position = _virtualCursor.position;
        eventSystem.RaycastAll(_pointerData, m_RaycastResultCache);
        _raycastResult = FindFirstRaycast(m_RaycastResultCache);
        _pointerData.pointerCurrentRaycast = _raycastResult;

        ProcessMove(_pointerData);
        DetectGamePadClick();
    }

    private void DetectGamePadClick()
    {
        if(IsVirtualCursorClickInput())
        {
            _pointerData.clickCount = 1;
            _pointerData.clickTime = Time.unscaledTime;
            if(m_RaycastResultCache.Count > 0)
            {
                GameObject raycastObj = _raycastResult.gameObject;
                _pointerData.selectedObject = raycastObj;
                _pointerData.rawPointerPress = raycastObj;
                // Only the click is sent, with no down or up events; pointerPress holds the object
                // that handled it, or null if nothing in the hierarchy did.
                _pointerData.pointerPress = ExecuteEvents.ExecuteHierarchy(raycastObj, _pointerData, ExecuteEvents.pointerClickHandler);
            }
        }
    }

    private bool IsVirtualCursorClickInput()
    {
        return InputManager.I.primaryPlayer.use;
    }
}
