namespace MasterMenuInternal {
  using DG.Tweening;
  using DALRITRO.Utilities;
  using UnityEngine;
  using UnityEngine.UI;

  public class OptionsCreditsItemFader : OptionsCreditsItemEffector {
    public override void Init() {
      if ((_target == null)) {
        _target = GetComponent<Graphic>();
      }
      
      _target.color = _normalColor;
    }
    
    public override void OnItemShown() {
      Fade(_highlightedColor);
    }

    public override void OnItemHidden() {
      Fade(_normalColor);
    }

    private void Fade(Color color) {
      // Kills any running tween first, so quick show/hide toggles never leave two tweens fighting
      // over the color.
      _tween.KillSafe(false);
      // SetUpdate(true) uses unscaled time, so the fade still runs while the game is paused.
      _tween = _target.DOColor(color, _duration).SetUpdate(true);
    }

    [SerializeField]
    private FloatReference _duration;

    [SerializeField]
    private ColorReference _normalColor;

    [SerializeField]
    private ColorReference _highlightedColor;

    [SerializeField, Optional]
    private Graphic _target;

    private Tween _tween;
  }
}

namespace MasterMenuInternal {
  using DG.Tweening;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class OptionsCreditsItemScaler : OptionsCreditsItemEffector {
    public override void Init() {
      if ((_target == null)) {
        _target = GetComponent<Transform>();
      }
      
      _target.localScale = _normalScale;
    }

    public override void OnItemShown() {
      Scale(_highlightedScale);
    }

    public override void OnItemHidden() {
      Scale(_normalScale);
    }

    private void Scale(Vector3 scale) {
      // Same kill-then-restart pattern as the color fader, in unscaled time.
      _tween.KillSafe(false);
      _tween = _target.DOScale(scale, _duration).SetUpdate(true);
    }

    [SerializeField]
    private FloatReference _duration;

    [SerializeField]
    private Vector3Reference _normalScale;

    [SerializeField]
    private Vector3Reference _highlightedScale;

    [SerializeField, Optional]
    private Transform _target;

    private Tween _tween;
  }
}

namespace MasterMenuInternal {
  using DG.Tweening;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class OptionsProgressSlot : BaseSlot {
    protected override MasterMenuTable owner {
      get {
        return _owner;
      }
    }
    
    public OptionsProgressSlot() {
      kConfirmationButtonActions = new System.Action[] {
          OnConfirm,
          OnCancel,
      };
      kForbiddenButtonActions = new System.Action[] {
          OnCancel,
      };
    }

    public void Init(OptionsProgressTable owner, int index, MasterMenuSlotCardContainer cardPrefabContainer, MasterMenuAvatarContainer avatarContainer, MasterMenuPopupController popupController) {
      _owner = owner;
      _audioServer = owner.owner.audioController.server;
      _popupController = popupController;
      base.Init(index, cardPrefabContainer, avatarContainer);
    }

    public override void Select() {
      if (_isLocked) {
        return;
      }
      
      // Locks input until the popup, the shake or the card drop finishes. Every path out calls
      // Unlock, so a missed Unlock leaves the slot unselectable.
      _isLocked = true;
      // Only a slot with progress can be cleared. An empty slot just shakes to show there is
      // nothing to clear.
      if (_slotData.tutorialState != TutorialState.None) {
        ConfirmClearing();
      }
      else {
        ShakeEmptySlot();
      }
    }

    protected override void OnBacklightShown() {
      base.OnBacklightShown();
      _owner.owner.decorationController.Open(_biomeName, false);
    }

    private void ShakeEmptySlot() {
      _portrait.rectTransform.MakeOscillationSequence(new Vector3(0, 0, 15), 5, 0.5f).SetUpdate(true).OnComplete(() => {
        Unlock();
        HideBacklightOnMobile();
      });
    }

    private void ConfirmClearing() {
      _popupController.Open(MasterMenuPopup.Name.SlotClearing, kConfirmationButtonActions);
    }

    private void InformClearingIsForbidden() {
      _popupController.Open(MasterMenuPopup.Name.SlotClearingForbidden, kForbiddenButtonActions);
    }

    private void OnConfirm() {
      // The card animation starts before the data is cleared. OnCardDrop rebuilds the slot and
      // reopens the decoration once the card has fallen.
      _popupController.Close(false);
      DropCard();
      ClearSlot();
    }

    private void OnCancel() {
      _popupController.Close(false);
      Unlock();
    }

    private void ClearSlot() {
      // Unsubscribes around ClearSlot so this slot does not react to its own save change while it
      // is mid-animation.
      Unsubscribe();
      SaveManager.I.ClearSlot(_index);
      Subscribe();
      
      // The card's color is released after clearing so another slot can take it.
      FreeCardColor();
    }

    private void OnCardDrop() {
      Unlock();
      ReinitSlot();
      _owner.owner.decorationController.Open(_biomeName, true);
    }

    private void FreeCardColor() {
      var cardColor = _card.color;
      _owner.owner.slotCardController.SetCardOccupation(cardColor, false);
    }

    private void DropCard() {
      var portraitTransform = _portrait.rectTransform;
      var cardTransform = _portrait.card.rectTransform;
      var prevPortraitY = portraitTransform.anchoredPosition.y;
      // The portrait dips 5 units with an InBack ease, then returns to its original Y.
      var extendedPortraitY = prevPortraitY + -5;
      const float kCardScaleDelay = 0;
      var portraitSequence = DOTween.Sequence().SetUpdate(true);
      portraitSequence.Append(portraitTransform.DOAnchorPosY(extendedPortraitY, kScaleDuration).SetDelay(kCardScaleDelay + 0.32f).SetEase(Ease.InBack));
      portraitSequence.Append(portraitTransform.DOAnchorPosY(prevPortraitY, kScaleDuration).SetDelay(kCardScaleDelay + 0.25f));
      var soundClip = _owner.cardSlideSoundContainer.randomClip;
      var soundVolume = _owner.cardSlideSoundVolume;
      var extendedCardY = cardTransform.anchoredPosition.y + -90;
      const float kDuration = 0.52f;
      // The 0.52 s delay starts the card's 90-unit slide after the portrait dip begins. The sound
      // plays when the slide actually starts.
      cardTransform.DOAnchorPosY(extendedCardY, 1.4f).SetDelay(kDuration).SetUpdate(true).OnStart(() => {
        _audioServer.Play(soundClip, soundVolume);
      }).OnComplete(OnCardDrop);
    }

    private void HideBacklightOnMobile() {
      if ((!ApplicationUtility.isMobile)) {
        return;
      }
      
      _portrait.backlight.Hide();
    }

    private void Unlock() {
      _isLocked = false;
    }

    private readonly System.Action[] kConfirmationButtonActions;

    private readonly System.Action[] kForbiddenButtonActions;

    private OptionsProgressTable _owner;

    private UIAudioServer _audioServer;

    private MasterMenuPopupController _popupController;

    private bool _isLocked;
  }
}

namespace MasterMenuInternal {
  using System;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class PlatformDependentItem : MonoBehaviour {
    private void Awake() {
      var platform = ApplicationUtility.platform;
      // Shown only when the current platform's flag is set in _platforms. The default includes
      // every listed platform, so the item shows everywhere until flags are cleared.
      var isPlatformIncluded = (_platforms & platform) == platform;
      gameObject.SetActive(isPlatformIncluded);
    }

    [SerializeField, EnumFlag] private Platform _platforms = Platform.Xbox
                                                             | Platform.Switch
                                                             | Platform.PlayStation
                                                             | Platform.Android
                                                             | Platform.iOS
                                                             | Platform.Linux
                                                             | Platform.OSX
                                                             | Platform.Windows;
  }
}

namespace MasterMenuInternal {
  using System;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class SceneTypeDependentItem : MonoBehaviour {
    private void Start() {
      SceneLoadManager.onSceneLoaded += OnSceneLoaded;
      // Evaluates the already-loaded scene right away, since onSceneLoaded fires only for later
      // loads.
      OnSceneLoaded(SceneHelper.GetUnitySceneName());
    }

    private void OnDestroy() {
      SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(SceneName name) {
      var sceneType = SceneHelper.GetSceneType(name);
      // Same containment test as the platform check. The item is re-evaluated on every scene load,
      // not just once.
      var isTypeIncluded = (_sceneType & sceneType) == sceneType;
      gameObject.SetActive(isTypeIncluded);
    }

    [SerializeField, EnumFlag] private SceneType _sceneType = SceneType.Race;
  }
}

namespace MasterMenuInternal {
  using System;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class VendorDependentItem : MonoBehaviour {
    private void Awake() {
      var vendor = VendorManager.I.vendor.name;
      // With the default of None and a vendor named None, the test (None & None) == None passes.
      // With any other vendor, an item left at None stays hidden.
      var isVendorIncluded = (_vendors & vendor) == vendor;
      gameObject.SetActive(isVendorIncluded);
    }

    [SerializeField, EnumFlag] private VendorName _vendors = VendorName.None;
  }
}

namespace Vendors {
  using System;
  using System.IO;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class FallbackVendor : IVendor {
    public bool isValid {
      get {
        return true;
      }
    }

    public VendorName name {
      get {
        return VendorName.None;
      }
    }

    public SystemLanguage language {
      get {
        return _language;
      }
    }

    public string relativeSaveFolderPath {
      get {
        return string.Empty;
      }
    }

    public FallbackVendor() {
      _language = Application.systemLanguage;
    }

    public void Dispose() {
    }

    public void OpenFullAppPage() {
      Application.OpenURL("http://game.example");
    }

    private SystemLanguage _language;
  }
}

namespace Vendors {
  using System;
  using System.IO;
  using DG.Tweening;
  using Facepunch.Steamworks;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class SteamVendor : IVendor {
    public bool isValid {
      get {
        return _isValid;
      }
    }

    public VendorName name {
      get {
        return VendorName.Steam;
      }
    }

    public SystemLanguage language {
      get {
        return _language;
      }
    }

    public string relativeSaveFolderPath {
      get {
        return _relativeSaveFolderPath;
      }
    }

    public SteamVendor() {
      // Configures Facepunch for the running platform before the client is created.
      Config.ForUnity(EnumUtility.ToName(Application.platform));
      _client = new Client(kAppId);
      // An invalid client is disposed at once and set to null, so Dispose and InitLanguage can use
      // a null check. The language then stays Unknown.
      if (_client.IsValid) {
        _overlay = _client.Overlay;
        InitLanguage();
        InitRelativeSaveFolderPath();
        SubscribeOverlay();
        _isValid = true;
      }
      else {
        _client.Dispose();
        _client = null;
      }
    }

    public void Dispose() {
      if ((_client != null)) {
        UnsubscribeOverlay();
        _client.Dispose();
        _client = null;
        _isValid = false;
      }
    }

    public void OpenFullAppPage() {
      // Assumes a valid client. _overlay is null when construction failed.
      _overlay.OpenStore(kAppId);
    }

    private void InitLanguage() {
      if ((_client != null)) {
        // Keeps the previous value (Unknown) when Steam's language name does not parse into
        // SystemLanguage.
        EnumUtility.TryParse(_client.CurrentLanguage, true, out _language, _language);
      }
    }

    private void InitRelativeSaveFolderPath() {
      // Save folders are separated per store and per Steam account.
      _relativeSaveFolderPath = Path.Combine(EnumUtility.ToName(name), _client.SteamId.ToString());
    }

    /// <summary>
    /// Game time freezes while the Steam overlay is open and is restored when it closes.
    /// </summary>
    private void OnOverlayStateChanged(bool isOpen) {
      if (isOpen) {
        TimeManager.I.Set(0);
      }
      else {
        TimeManager.I.Restore();
      }
    }

    private void SubscribeOverlay() {
      if ((_overlay != null)) {
        _overlay.OnStateChanged += OnOverlayStateChanged;
      }
    }

    private void UnsubscribeOverlay() {
      if ((_overlay != null)) {
        _overlay.OnStateChanged -= OnOverlayStateChanged;
      }
    }

    // Steam application id of the game.
    private const uint kAppId = 0;

    private bool _isValid;

    private Client _client;

    private Overlay _overlay;

    private string _relativeSaveFolderPath;

    private SystemLanguage _language = SystemLanguage.Unknown;
  }
}

namespace MasterManagerInternal {
  using System.Collections;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class ConsistencyController : MonoBehaviour {
    private bool isConsistent {
      get {
        return SaveManager.I.isConsistent && OptionsManager.I.isConsistent;
      }
    }

    private void Awake() {
      _canvasGroup.alpha = kMinAlpha;
    }

    /// <summary>
    /// Returns at once. The quit sequence runs in the background only when the check fails.
    /// </summary>
    public bool Check() {
      var result = isConsistent;
      if ((!result)) {
        StartCoroutine(RunCoroutine());
      }
      
      return result;
    }

    private IEnumerator RunCoroutine() {
      _canvasGroup.alpha = kMaxAlpha;
      // On inconsistent save or options data, the message is shown and the menu hidden, then any
      // controller input quits the application.
      MasterMenu.I.Hide(0, false);
      yield return InputManager.I.WaitForAnyController(false);
      ApplicationUtility.Quit();
    }

    private const float kMinAlpha = 0;

    private const float kMaxAlpha = 1;

    [SerializeField] private CanvasGroup _canvasGroup;
  }
}

namespace MasterManagerInternal {
  using System.Collections;
  using System.Diagnostics;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class HardwareBenchmark : MonoBehaviour {
    public HardwareBenchmark.Wait wait {
      get {
        return _wait;
      }
    }

    private HardwareBenchmark() {
      _wait = new Wait(this);
    }

    private void Awake() {
      _internals.SetActive(false);
    }

    public void Run() {
      // A second call during a run is ignored, so two coroutines never apply settings at once.
      if ((!_isRunning)) {
        StartCoroutine(BenchmarkCoroutine());
      }
    }

    private IEnumerator BenchmarkCoroutine() {
      _isRunning = true;
      var optionsManager = OptionsManager.I;
      var settings = optionsManager.settings;
      // Runs only while effects are Off. Once a level is saved, later runs skip the measurement.
      if (settings.effectsLevel == EffectsLevel.Off) {
        var timeManager = TimeManager.I;
        var fittingLevel = EffectsLevel.Off;
        var timer = new Stopwatch();
        {
          _internals.SetActive(true);
          timeManager.Pause();
          yield return new WaitForSecondsRealtime(_preWarmupDuration);
          var i = 0;
          var count = kEffectsLevels.Length;
          while ((i < count)) {
            var level = kEffectsLevels[i];
            // settings is a copy taken before the loop. Each level starts from those values with
            // only the effects level changed, and vsync off so the frame rate is not capped at the
            // display refresh.
            var current = settings;
            current.effectsLevel = level;
            current.vsync = false;
            optionsManager.Apply(current);
            {
              var localTime = 0f;
              // The warmup lets the new level settle before measuring, so those frames stay out of
              // the average.
              while ((localTime < _levelWarmupDuration)) {
                localTime += Time.unscaledDeltaTime;
                yield return null;
              }
            }
            {
              // Frames are counted and timed over the same window, so the average covers only the
              // measured frames.
              var startFrameCount = Time.frameCount;
              timer.Reset();
              timer.Start();
              {
                var localTime = 0f;
                while ((localTime < _levelMeasureDuration)) {
                  localTime += Time.unscaledDeltaTime;
                  yield return null;
                }
              }
              timer.Stop();
              var elapsedFrames = Time.frameCount - startFrameCount;
              // Despite the name this is average seconds per frame, not frames per second. For
              // example 0.75 s measured over 50 frames gives 0.015, which meets the default target
              // of 0.02 (about 50 fps).
              var averageFramerate = timer.ElapsedMilliseconds * 0.001 / elapsedFrames;
              // Lower is faster, so the level passes when its seconds per frame do not exceed
              // _targetFramerate.
              var targetMet = (averageFramerate <= _targetFramerate);
              if (targetMet) {
                fittingLevel = level;
                break;
              }
            }
            {
              var next = (i + 1);
              i = next;
              continue;
            }
          }
          // The saved copy still holds the player's original vsync value, since the vsync override
          // was applied only to the per-level copies.
          settings.effectsLevel = fittingLevel;
          optionsManager.Save(settings);
          timeManager.Unpause();
          _internals.SetActive(false);
        }
      }
      
      _isRunning = false;
    }

    [SerializeField] private GameObject _internals;

    [SerializeField] private float _preWarmupDuration = 1f;

    [SerializeField] private float _levelWarmupDuration = 0.25f;

    [SerializeField] private float _levelMeasureDuration = 0.75f;

    [SerializeField] private float _targetFramerate = 0.02f;

    /// <summary>
    /// Ordered from most to least expensive, so the first level that meets the target is the
    /// richest one the hardware sustains. Off comes last, so the loop always tries it before giving
    /// up.
    /// </summary>
    private static readonly EffectsLevel[] kEffectsLevels = {
        EffectsLevel.Full,
        EffectsLevel.High,
        EffectsLevel.Medium,
        EffectsLevel.Low,
        EffectsLevel.Off,
    };

    private bool _isRunning;

    private HardwareBenchmark.Wait _wait;

    /// <summary>
    /// Lets a coroutine yield on the benchmark and resume once _isRunning goes false again.
    /// </summary>
    public class Wait : CustomYieldInstruction {
      public override bool keepWaiting {
        get {
          return _owner._isRunning;
        }
      }

      public Wait(HardwareBenchmark owner) {
        _owner = owner;
      }

      private HardwareBenchmark _owner;
    }
  }

  public class TitleScreenController : MonoBehaviour {
    private void Awake() {
      ShowEclipse();
      ModifyBeachScene();
    }

    private void ModifyBeachScene() {
      _beachScene.SetActive(false);
      _crowman.SetActive(false);
    }

    public void Run(MasterMenuResetMode resetMode, bool reassignControllers = true) {
      StartCoroutine(RunCoroutine(resetMode, reassignControllers));
    }

    private IEnumerator RunCoroutine(MasterMenuResetMode resetMode, bool reassignControllers = true) {
      var hardwareManager = HardwareManager.I;
      var inputManager = InputManager.I;
      _eclipse.Fade(_eclipsePreset);
      _beachScene.SetActive(true);
      // Controller notifications are muted while waiting for a controller, so assigning one shows
      // no popup. They are re-enabled just before the menu opens.
      hardwareManager.showPlayerControllerNotifications = false;
      // The menu cannot appear until the eclipse has passed the mandatory progress, even if a
      // controller answers early.
      while ((_eclipse.progress <= _eclipseMandatoryProgress)) {
        yield return null;
      }
      
      yield return inputManager.WaitForAnyController(reassignControllers);
      _eclipse.Boost(_eclipseBoostSpeed);
      hardwareManager.showPlayerControllerNotifications = true;
      MasterMenu.I.Show(resetMode, _menuFadeOutDuration);
    }

    private void ShowEclipse() {
      _eclipse.Init();
      _eclipse.Paint(_masterBackgroundColor).Show();
    }

    [SerializeField] private UIEclipse _eclipse;

    [SerializeField] private EclipsePreset _eclipsePreset;

    [SerializeField] private GameObject _beachScene;

    [SerializeField] private GameObject _crowman;

    [SerializeField] private float _eclipseMandatoryProgress = 0.25f;

    [SerializeField] private float _eclipseBoostSpeed = 2.5f;

    [SerializeField] private float _menuFadeOutDuration = 0.5f;

    [SerializeField] private ColorReference _masterBackgroundColor = (ColorReference) Color.black;
  }
}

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
      // The player events are removed only while InputManager exists, so Dispose does not touch a
      // destroyed manager. The static gamepad events are always removed.
      if ((!InputManager.isDestroyed)) {
        var inputManager = InputManager.I;
        inputManager.primaryPlayer.inputTypeChanged -= OnPrimaryInputTypeChanged;
        inputManager.secondaryPlayer.inputTypeChanged -= OnSecondaryInputTypeChanged;
      }
      
      InputManager.gamepadConnected -= OnGamepadConnected;
      InputManager.gamepadDisconnected -= OnGamepadDisconnected;
    }

    private void PushNotification(LocalizableAdvanced.Data data, NotificationPriority priority = NotificationPriority.Default) {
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
      if (InputHelper.IsGamepad(inputType)) {
        var gamepad = player.gamepad;
        if ((gamepad != null)) {
          return gamepad.name;
        }
      }

      // Falls back to a localized name when the player has no gamepad: keyboard if the type is
      // Keyboard, otherwise an unknown device.
      var key = kUseUnknownDeviceLocalizationKey;
      if (inputType == InputType.Keyboard) {
        key = kUseKeyboardLocalizationKey;
      }
      
      return LocalizationManager.I.GetString(key);
    }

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

namespace EffectManagerInternal {
  using DALRITRO.Utilities;
  using UnityEngine;
  using UnityEngine.Rendering.PostProcessing;

  public abstract class EffectConfigController {
    public abstract void Init(PostProcessProfile profile);

    public abstract void Apply(EffectConfigGroup configGroup);
  }

  public abstract class EffectConfigController<E> : EffectConfigController where E : PostProcessEffectSettings {
    public override void Init(PostProcessProfile profile) {
      _effect = profile.AddSettings<E>();
    }

    protected E _effect;
  }

  public class BloomConfigController : EffectConfigController<Bloom> {
    public override void Init(PostProcessProfile profile) {
      base.Init(profile);
      // Overriding fastMode makes the profile use the value set in Apply instead of the default.
      _effect.fastMode.overrideState = true;
    }

    public override void Apply(EffectConfigGroup configGroup) {
      var config = configGroup.bloom;
      _effect.enabled.value = config.enabled;
      _effect.fastMode.value = config.fast;
    }
  }

  public class ChromaticAberrationConfigController : EffectConfigController<ChromaticAberration> {
    public override void Init(PostProcessProfile profile) {
      base.Init(profile);
      _effect.fastMode.overrideState = true;
    }

    public override void Apply(EffectConfigGroup configGroup) {
      var config = configGroup.chromaticAberration;
      _effect.enabled.value = config.enabled;
      _effect.fastMode.value = config.fast;
    }
  }

  public class ChromaticShiftConfigController : EffectConfigController<PostProcessing.ChromaticShift> {
    public override void Init(PostProcessProfile profile) {
      base.Init(profile);
      _effect.fastMode.overrideState = true;
    }

    public override void Apply(EffectConfigGroup configGroup) {
      // Reads the chromatic aberration config, so this effect follows the same on/off and fast
      // settings as ChromaticAberration.
      var config = configGroup.chromaticAberration;
      _effect.enabled.value = config.enabled;
      _effect.fastMode.value = config.fast;
    }
  }

  public class ColorGradingConfigController : EffectConfigController<ColorGrading> {
    public override void Apply(EffectConfigGroup configGroup) {
      var config = configGroup.colorGrading;
      _effect.enabled.value = config.enabled;
      // Grading mode is forced to HDR every time Apply runs, because this controller does not
      // override Init.
      _effect.gradingMode.overrideState = true;
      _effect.gradingMode.value = GradingMode.HighDefinitionRange;
    }
  }
}
