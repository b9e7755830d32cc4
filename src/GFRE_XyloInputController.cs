/*
 * Turns directional input into presses on four key slots in a fixed order: 0 is right, 1 is up, 2
 * is left and 3 is down. Keyboard and gamepad input is read from the primary player in Update,
 * gated by _isActive. Swipes arrive through a static event instead. Init must supply the keys
 * before SetActive, which loops over them.
 */
using UnityEngine;

using DALRITRO.Utilities;

public class GFRE_XyloInputController : MonoBehaviour
{
    private bool _isActive;

    private GFRE_XyloKey[] _keys;

    private void Awake()
    {
        SwipeDetector.onSwipe += OnSwipe;
    }

    private void Start()
    {
        // The swipe detector starts off. SetActive turns it on again only on mobile.
        SwipeDetector.I.SetActive(false);
    }

    private void OnDestroy()
    {
        SwipeDetector.onSwipe -= OnSwipe;
    }

    #region Active/Deactive

    public void Init(GFRE_XyloKey[] keys)
    {
        _keys = keys;
    }

    /// <summary>
    /// The swipe detector is toggled only on mobile. Keys and the Update gate follow isActive on
    /// every platform.
    /// </summary>
    public void SetActive(bool isActive)
    {
        if (ApplicationUtility.isMobile)
            SwipeDetector.I.SetActive(isActive);

        _isActive = isActive;

        for (int i = 0, n = _keys.Length; i < n; ++i)
        {
            _keys[i].SetActive(isActive);
        }
    }

    #endregion

    private void Update()
    {
        if (!_isActive || null == _keys)
            return;

        InputPlayer primaryPlayer = InputManager.I.primaryPlayer;

        // Input types not listed here produce no presses.
        switch (primaryPlayer.type)
        {
            case InputType.Keyboard:
                UpdateKeyboardInput(primaryPlayer);
                break;

            case InputType.GamepadXbox:
            case InputType.GamepadDualShock:
            case InputType.GamepadSteam:
            case InputType.GamepadUnknown:
                UpdateGamepadInput(primaryPlayer);
                break;
        }
    }

    private void UpdateKeyboardInput(InputPlayer player)
    {
        // Directions are read only on a frame in which some button went down.
        if (!player.GetAnyButtonDown())
            return;

        if (player.right) _keys[0].OnPressVirtual();
        if (player.up) _keys[1].OnPressVirtual();
        if (player.left) _keys[2].OnPressVirtual();
        if (player.down) _keys[3].OnPressVirtual();
    }

    private void UpdateGamepadInput(InputPlayer player)
    {
        // Each listed button index maps to one of the fixed slots 0 to 3.
        if (player.GetButtonDown(1)) _keys[0].OnPressVirtual();
        if (player.GetButtonDown(3)) _keys[1].OnPressVirtual();
        if (player.GetButtonDown(2)) _keys[2].OnPressVirtual();
        if (player.GetButtonDown(0)) _keys[3].OnPressVirtual();
    }

    /// <summary>
    /// The swipe handler does not check _isActive; swipes are gated by the detector's own active
    /// state.
    /// </summary>
    private void OnSwipe(Direction direction)
    {
        if (direction == Direction.Right) _keys[0].OnPressVirtual();
        if (direction == Direction.Up) _keys[1].OnPressVirtual();
        if (direction == Direction.Left) _keys[2].OnPressVirtual();
        if (direction == Direction.Down) _keys[3].OnPressVirtual();
    }
}
