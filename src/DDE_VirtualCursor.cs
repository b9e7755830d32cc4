/*
 * Drives an on-screen cursor graphic during search from gamepad sticks or keyboard directions, and
 * hands control back to the hardware mouse when it moves. Update does nothing unless searching.
 * Opening the master menu mid-search pauses polling until the menu closes. With a gamepad the
 * virtual cursor is shown as soon as search starts. With mouse and keyboard, holding a direction
 * shows it at the pointer and hides the system cursor, and any mouse delta hides it again. The
 * position property adds the hotspot so consumers get the click point.
 */
using UnityEngine;

public class DDE_VirtualCursor : MonoBehaviour
{
    private enum InputSource
    {
        MouseKeyboard,
        GamePad
    }

    public Vector2 position => (Vector2)_cursorRectTransform.position + _cursorHotspot;
    public bool isEnabled => _isVirtualCursorEnabled;
    public bool inputUpdate => _inputUpdate;

    private bool isAccelerating => _primaryPlayer.GetButton(kSpotAccelerationAction) || _primaryPlayer.GetButton(kSpotAccelerationAltAction);

    private const int kSpotAccelerationAction = 30;
    private const int kSpotAccelerationAltAction = 31;
    private const int kSpotMoveHorizontalAction = 9;
    private const int kSpotMoveVerticalAction = 38;
    private const int kPointerDeltaXAction = 41;
    private const int kPointerDeltaYAction = 42;

    [SerializeField] private RectTransform _cursorRectTransform;
    [SerializeField] private Transform _cursorAppearPoint;

    [SerializeField] private float _normalSpeed = 200f;
    [SerializeField] private float _acceleratedSpeed = 400f;
    /// <summary>
    /// Offset added to the rect position to get the click point, and also used as the clamp
    /// margins.
    /// </summary>
    [SerializeField, Tooltip("Must be in sync with PlayerSettings")] private Vector2 _cursorHotspot = new Vector2(2, 2);

    private static readonly Vector2 kVector2Up = Vector2.up;
    private static readonly Vector2 kVector2Down = Vector2.down;
    private static readonly Vector2 kVector2Left = Vector2.left;
    private static readonly Vector2 kVector2Right = Vector2.right;
    private static readonly Vector2 kVector2Zero = Vector2.zero;

    private Camera _camera;
    private InputPlayer _primaryPlayer;
    private InputSource _virtualInput;

    private bool _inputUpdate = true;
    private bool _isVirtualCursorEnabled;
    private bool _isSearching;

    private void Start()
    {
        CaptureComponents();
        InitInput();
        Subscribe();
    }

    private void CaptureComponents()
    {
        // Start reads the manager, camera controller and input manager singletons, so all three
        // must exist by then.
        _camera = DDE_Manager.I.cameraController.wunderCamera.slave.camera;
        _primaryPlayer = InputManager.I.primaryPlayer;
    }

    private void Subscribe()
    {
        DDE_Manager.I.searchStateChanged += OnSearchStateChanged;
        MasterMenu.I.onStateChanged += OnMasterMenuStateChange;
        InputManager.I.primaryPlayer.inputTypeChanged += OnInputTypeChanged;
    }

    private void Unsubscribe()
    {
        if (!DDE_Manager.isDestroyed)
        {
            DDE_Manager.I.searchStateChanged -= OnSearchStateChanged;
        }

        if (!MasterMenu.isDestroyed)
        {
            MasterMenu.I.onStateChanged -= OnMasterMenuStateChange;
        }

        if (!InputManager.isDestroyed)
        {
            var primaryPlayer = InputManager.I.primaryPlayer;

            if (primaryPlayer != null)
            {
                primaryPlayer.inputTypeChanged -= OnInputTypeChanged;
            }
        }
    }

    private void InitInput()
    {
        // Runs the type handler once so _virtualInput is set before the first Update.
        OnInputTypeChanged(_primaryPlayer.type);
    }

    private void OnInputTypeChanged(InputType type)
    {
        var isGamepad = InputHelper.IsGamepad(type);
        _virtualInput = isGamepad ? InputSource.GamePad : InputSource.MouseKeyboard;

        // A device change mid-search shows or hides the virtual cursor and snaps it to the current
        // pointer position.
        if (_isSearching)
        {
            EnableVirtualCursor(isGamepad);
            MoveToMousePos();
        }
    }

    private void OnMasterMenuStateChange(MasterMenuState state)
    {
        // Menu openings outside a search are ignored; a close always restores the update flag.
        if (!_isSearching && state != MasterMenuState.Closed) return;

        switch (state)
        {
            case MasterMenuState.Open:
                _inputUpdate = false;
                break;
            case MasterMenuState.Closed:
                _inputUpdate = true;
                break;
        }
    }

    private void OnKeyFindAnimBegin()
    {
        UpdateHardwareCursorState(false);
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Update()
    {
        if (!_isSearching) return;

        UpdateInput();
    }

    private void UpdateInput()
    {
        // False only after the master menu opened during a search, which stops cursor movement.
        if (!_inputUpdate) return;

        switch (_virtualInput)
        {
            case InputSource.GamePad:
                MoveVirtualCursor(GetGamepadMove());
                break;
            case InputSource.MouseKeyboard:
                MouseKeyBoardInput();
                break;
        }
    }

    public void EnableVirtualCursor(bool isEnable)
    {
        _isVirtualCursorEnabled = isEnable;
        _cursorRectTransform.gameObject.SetActive(isEnable);
    }

    private void OnSearchStateChanged(bool isSearch)
    {
        _isSearching = isSearch;

        var isGamepad = InputHelper.IsGamepad(_primaryPlayer.type);
        // Entering search shows the virtual cursor only for a gamepad. Leaving search hides it and
        // always restores the system cursor.
        var isAllowed = isSearch && isGamepad;
        EnableVirtualCursor(isAllowed);

        if (!isSearch)
        {
            UpdateHardwareCursorState(true);
        }
    }

    private void MoveToAppearPoint()
    {
        _cursorRectTransform.position = _camera.WorldToScreenPoint(_cursorAppearPoint.position);
    }

    private void UpdateHardwareCursorState(bool isAllowed)
    {
        Cursor.visible = isAllowed;
    }

    private void MoveVirtualCursor(Vector2 targetMove)
    {
        // targetMove is in pixels per second. At speed 200 with one key held and a 0.02 s frame,
        // the cursor moves 4 px.
        var position = (Vector2)_cursorRectTransform.position + targetMove * Time.deltaTime;
        // With a (2,2) hotspot on 1920x1080, x stays within [-2, 1918] and y within [2, 1082].
        var x = Mathf.Clamp(position.x, -_cursorHotspot.x, Screen.width - _cursorHotspot.x);
        var y = Mathf.Clamp(position.y, _cursorHotspot.y, Screen.height + _cursorHotspot.y);
        var targetPos = new Vector2(x, y);

        _cursorRectTransform.position = targetPos;
    }

    private void MoveToMousePos()
    {
        _cursorRectTransform.position = _primaryPlayer.pointerScreenPosition;
    }

    private void MouseKeyBoardInput()
    {
        // Keyboard is checked first, so mouse deltas are ignored on any frame a direction is held.
        if (IsKeyboardInput())
        {
            SwitchToKeyboardInput();
            MoveVirtualCursor(GetKeyboardMove());
        }
        else
        {
            if (IsMouseInput())
            {
                SwitchToMouseInput();
            }
        }
    }

    private Vector2 GetKeyboardMove()
    {
        // Opposite keys cancel out. Diagonals are not normalised: two keys at speed 200 move about
        // 283 px/s.
        var buffer = kVector2Zero;

        if (_primaryPlayer.leftHeld)
        {
            buffer += kVector2Left;
        }

        if (_primaryPlayer.rightHeld)
        {
            buffer += kVector2Right;
        }

        if (_primaryPlayer.upHeld)
        {
            buffer += kVector2Up;
        }

        if (_primaryPlayer.downHeld)
        {
            buffer += kVector2Down;
        }

        return buffer * _normalSpeed;
    }

    private Vector2 GetGamepadMove()
    {
        var currentSpeed = _normalSpeed;

        // Either of the two acceleration buttons doubles the default speed from 200 to 400.
        if (isAccelerating)
        {
            currentSpeed = _acceleratedSpeed;
        }

        var x = _primaryPlayer.GetAxis(kSpotMoveHorizontalAction);
        var y = _primaryPlayer.GetAxis(kSpotMoveVerticalAction);

        // Stick deflection scales the speed linearly; an axis of 0.5 at 400 gives 200 px/s.
        return new Vector2(x * currentSpeed, y * currentSpeed);
    }

    private Vector2 GetMouseTargetMove()
    {
        var x = _primaryPlayer.GetAxis(kPointerDeltaXAction);
        var y = _primaryPlayer.GetAxis(kPointerDeltaYAction);

        return new Vector2(x, y);
    }

    private bool IsKeyboardInput()
    {
        var keyboardMove = GetKeyboardMove();
        // Approximately treats a tiny squared length as no input.
        return !Mathf.Approximately(keyboardMove.sqrMagnitude, 0);
    }

    private bool IsMouseInput()
    {
        var mouseTargetMove = GetMouseTargetMove();
        return !Mathf.Approximately(mouseTargetMove.sqrMagnitude, 0);
    }

    private void SwitchToKeyboardInput()
    {
        // Acts only on the switch from hidden to shown, starting the cursor at the pointer
        // position.
        if (!_isVirtualCursorEnabled)
        {
            EnableVirtualCursor(true);
            MoveToMousePos();
            UpdateHardwareCursorState(false);
        }
    }

    private void SwitchToMouseInput()
    {
        // Acts only when the cursor was visible, so idle mouse frames do nothing.
        if (_isVirtualCursorEnabled)
        {
            EnableVirtualCursor(false);
            UpdateHardwareCursorState(true);
        }
    }
}
