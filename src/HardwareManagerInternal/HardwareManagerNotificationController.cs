/*
 * Turns controller events into short on-screen notifications. The constructor subscribes to both
 * players' input type changes and to gamepad connect and disconnect events, and Dispose removes
 * those handlers. While showPlayerControllerNotifications is true, each handler builds localizable
 * data from a format key with one placeholder, the device name. It then pushes a Clean
 * notification lasting kDuration seconds to the notification manager.
 */
namespace HardwareManagerInternal {
  using System;
  using Localization;
  using Rewired;
  using DALRITRO.Utilities;

  public class HardwareManagerNotificationController : IDisposable {
    public bool showPlayerControllerNotifications {
      get;
      set;
    }

    /// <summary>
    /// Notifications start switched on. InputManager.I must be reachable here, since Subscribe
    /// reads both players from it.
    /// </summary>
    public HardwareManagerNotificationController() {
      showPlayerControllerNotifications = true;
      Subscribe();
    }

    public void Dispose() {
      Unsubscribe();
    }

    private void Subscribe() {
      var inputManager = InputManager.I;
      inputManager.primaryPlayer.inputTypeChanged += OnPrimaryInputTypeChanged;
      inputManager.secondaryPlayer.inputTypeChanged += OnSecondaryInputTypeChanged;
      InputManager.gamepadConnected += OnGamepadConnected;
      InputManager.gamepadDisconnected += OnGamepadDisconnected;
    }

    private void Unsubscribe() {
      // The players' handlers are removed only while the input manager still exists, so disposing
      // during shutdown does not reach into a destroyed manager. The gamepad events are static and
      // are always removed.
      if ((!InputManager.isDestroyed)) {
        var inputManager = InputManager.I;
        inputManager.primaryPlayer.inputTypeChanged -= OnPrimaryInputTypeChanged;
        inputManager.secondaryPlayer.inputTypeChanged -= OnSecondaryInputTypeChanged;
      }
      
      InputManager.gamepadConnected -= OnGamepadConnected;
      InputManager.gamepadDisconnected -= OnGamepadDisconnected;
    }

    private void PushNotification(LocalizableAdvanced.Data data, NotificationPriority priority = NotificationPriority.Default) {
      // Every notification from this class uses the Clean look and lasts kDuration, two seconds;
      // only the priority differs.
      var notification = new SimpleNotification(SimpleNotification.Type.Clean, data, kDuration);
      NotificationManager.I.Push(notification, priority);
    }

    private void OnGamepadConnected(Joystick gamepad) {
      if ((!showPlayerControllerNotifications)) {
        return;
      }
      
      var data = GenerateNotificationData(kConnectedLocalizationKey, gamepad.name);
      PushNotification(data, NotificationPriority.HardwareConnection);
    }

    private void OnGamepadDisconnected(Joystick gamepad) {
      if ((!showPlayerControllerNotifications)) {
        return;
      }
      
      var data = GenerateNotificationData(kDisconnectedLocalizationKey, gamepad.name);
      PushNotification(data, NotificationPriority.HardwareConnection);
    }

    private void OnPrimaryInputTypeChanged(InputType inputType) {
      if ((!showPlayerControllerNotifications)) {
        return;
      }
      
      // The inputType argument is not used; the device name is read back from the player through
      // the input manager.
      var deviceName = GetNiceDeviceName(InputPlayer.Name.Primary);
      var data = GenerateNotificationData(kPlayer1UsesLocalizationKey, deviceName);
      PushNotification(data, NotificationPriority.HardwareInputChange);
    }

    private void OnSecondaryInputTypeChanged(InputType inputType) {
      if ((!showPlayerControllerNotifications)) {
        return;
      }
      
      var deviceName = GetNiceDeviceName(InputPlayer.Name.Secondary);
      var data = GenerateNotificationData(kPlayer2UsesLocalizationKey, deviceName);
      PushNotification(data, NotificationPriority.HardwareInputChange);
    }

    private string GetNiceDeviceName(InputPlayer.Name playerName) {
      var player = InputManager.I.players[playerName];
      var inputType = player.type;
      // Gamepad input with a gamepad attached gives that pad's name. Keyboard input gives the
      // localized keyboard text, and anything else, such as a gamepad type with no gamepad, gives
      // the localized unknown-device text.
      if (InputHelper.IsGamepad(inputType)) {
        var gamepad = player.gamepad;
        if ((gamepad != null)) {
          return gamepad.name;
        }
      }

      var key = kUseUnknownDeviceLocalizationKey;
      if (inputType == InputType.Keyboard) {
        key = kUseKeyboardLocalizationKey;
      }
      
      return LocalizationManager.I.GetString(key);
    }

    /// <summary>
    /// Builds data with a single placeholder, the device or gamepad name, for the format key's
    /// text.
    /// </summary>
    private static LocalizableAdvanced.Data GenerateNotificationData(string formatKey, string gamepadName) {
      return new LocalizableAdvanced.Data {
          formatKey = formatKey,
          placeholders = new [] {
              new LocalizableAdvanced.Placeholder(gamepadName),
          },
      };
    }

    private const float kDuration = 2f;

    private const string kConnectedLocalizationKey = "Notification_Controller_Connected";

    private const string kDisconnectedLocalizationKey = "Notification_Controller_Disconnected";

    private const string kPlayer1UsesLocalizationKey = "Notification_Player1_Uses";

    private const string kPlayer2UsesLocalizationKey = "Notification_Player2_Uses";

    private const string kUseKeyboardLocalizationKey = "Hardware_UseKeyboard";

    private const string kUseUnknownDeviceLocalizationKey = "Hardware_UseUnknownDevice";
  }
}
