/*
 * Auto-created singleton, loaded from a resource prefab, that owns the gum pool and a row of gum
 * icons in the race UI. It builds one icon per stored gum and decides from coop mode and coop
 * state whether the icons are shown and whether the player may use them. It follows gum and bubble
 * power-up events to switch the icons between active and inactive. TryUse spends one stored gum
 * only when a pooled gum actually spawns, then marks the next icon as used.
 */
using System;
using System.Collections.Generic;
using BitStrap;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;

namespace Race {
  public class GumManager : UnityAutoSingleton<GumManager, UnityAutoSingleton.MortalAspect, GumManager.ResourceAspect> {
    #region Inner types
    public class ResourceAspect : UnityAutoSingleton.IResourceAspect {
      public string path { get { return "Prefabs/Managers/RaceGumManager"; } }
    }
    #endregion

    #region Constants
    private const float kMinAlpha = 0.0f;
    private const float kMaxAlpha = 1.0f;
    #endregion

    #region Fields
    [SerializeField] int _poolSize = 3;

    [SerializeField] private Canvas _canvas = null;
    [SerializeField] private CanvasGroup _canvasGroup = null;

    [SerializeField] private Gum _prefab = null;
    [SerializeField] private GumUIPiece _uiPrefab = null;

    [SerializeField] private RectTransform _uiRoot = null;

    [SerializeField] private BaseTip _tip = null;

    [SerializeField] private GumUIPreset _preset = null;

    /// <summary>
    /// Number of icons already spent; icons from this index onward are the ones that can still be
    /// used.
    /// </summary>
    private int _unusedIndex;

    private GumDataManager _gumData;
    private CoopManager _coopManager;

    private ComponentPool<Gum> _pool;

    private List<GumUIPiece> _uiPieces;

    /// <summary>
    /// _isActive follows the coop mode and controls whether the icons are shown. _isUsable follows
    /// the coop state and is true only for Secondary.
    /// </summary>
    private bool _isActive;
    private bool _isUsable;
    private bool _isVisible;
    /// <summary>
    /// Mirrors Gum.onStateChange so only one gum can be active at a time.
    /// </summary>
    private bool _isGumSpawned;
    #endregion

    #region Properties
    public int count { get { return _gumData.count; } }
    #endregion

    #region Misc methods
    protected override void InitInternal() {
      base.InitInternal();

      _gumData = GumDataManager.I;
      _coopManager = CoopManager.I;

      _pool = new ComponentPool<Gum>(_poolSize, _prefab, transform);

      InitHierarchy();
      InitUI();
      Subscribe();
    }

    protected override void OnDestroyInternal() {
      base.OnDestroyInternal();

      Unsubscribe();
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Sets _isVisible at once, so TryUse is enabled even while the fade is still running.
    /// </summary>
    public void Show(bool instant) {
      _isVisible = true;

      if (instant) {
        _canvasGroup.alpha = kMaxAlpha;
      } else {
        EaseCurve ease = _preset.showEase;
        float duration = _preset.showDuration;

        _canvasGroup.DOFade(kMaxAlpha, duration).SetEase(ease);
      }
    }

    public void Hide(bool instant) {
      _isVisible = false;

      if (instant) {
        _canvasGroup.alpha = kMinAlpha;
      } else {
        EaseCurve ease = _preset.hideEase;
        float duration = _preset.hideDuration;

        _canvasGroup.DOFade(kMinAlpha, duration).SetEase(ease);
      }
    }

    [Button(ExecutionMode.Runtime)]
    public void TryUse() {
      // Refused while a bubble power-up or a gum is active, or while the UI is hidden.
      if (BubblePowerup.isBeingUsed || _isGumSpawned) {
        return;
      }

      if (!_isVisible) {
        return;
      }

      // The stored count drops only when Spawn succeeds, so a refused spawn costs nothing.
      if (_gumData.count > 0 && TrySpawn()) {
        _gumData.count--;

        UseUI();
      }
    }
    #endregion

    #region Private methods
    [Button(ExecutionMode.Runtime)]
    private bool TrySpawn() {
      var gum = _pool.Pop();

      return gum.Spawn();
    }

    private void InitHierarchy() {
      Transform parent = UnitySemiSingleton<BaseRaceManager>.I.rootCanvasGroup.transform;

      _canvas.transform.SetParent(parent);
    }

    /// <summary>
    /// Creates one icon per stored gum, so gums gained later in the race get no icon. Mode decides
    /// visibility, then state decides usability; the Single state leaves the icons untouched.
    /// </summary>
    private void InitUI() {
      int count = this.count;

      _uiPieces = new List<GumUIPiece>(count);
      
      for (int n = 0; n < count; n++) {
        AddUIPiece();
      }

      switch (_coopManager.mode) {
        case CoopMode.Single: {
          _isActive = false;
          HideUI(true);
        } break;
        case CoopMode.Coop: {
          _isActive = true;
          ShowUI(true);
        } break;
      }

      switch (_coopManager.state) {
        case CoopState.Primary: {
          _isUsable = false;

          if (_isActive) {
            InactivateUI(false);
          }
        } break;
        case CoopState.Secondary: {
          _isUsable = true;

          if (_isActive) {
            ActivateUI(false);
          }
        } break;
        case CoopState.Single:
        default: {
          _isUsable = false;
        } break;
      }
    }

    private void AddUIPiece() {
      GumUIPiece piece = Instantiate(_uiPrefab, _uiRoot);

      _uiPieces.Add(piece);
    }

    /// <summary>
    /// Marks the next icon used and inactivates the rest, numbering them from 1. Example: with 3
    /// icons and the first used, icons 1 and 2 get 1 and 2. They become active again when the gum
    /// pops.
    /// </summary>
    private void UseUI() {
      _uiPieces[_unusedIndex].Use();

      _unusedIndex++;

      DisableTip();

      for (int n = _unusedIndex, size = _uiPieces.Count; n < size; n++) {
        _uiPieces[n].UseInactivate(n - _unusedIndex + 1, false);
      }
    }

    /// <summary>
    /// Activate and Show number the icons from the last one, so with 3 unused icons they get 2, 1,
    /// 0. Inactivate and Hide number them from the first unused icon, 0, 1, 2.
    /// </summary>
    private void ActivateUI(bool instant = false) {
      EnableTip();

      for (int n = _unusedIndex, size = _uiPieces.Count; n < size; n++) {
        _uiPieces[n].Activate(size - 1 - n, instant);
      }
    }

    private void InactivateUI(bool instant = false) {
      DisableTip();

      for (int n = _unusedIndex, size = _uiPieces.Count; n < size; n++) {
        _uiPieces[n].Inactivate(n - _unusedIndex, instant);
      }
    }

    private void ShowUI(bool instant = false) {
      EnableTip();

      for (int n = _unusedIndex, size = _uiPieces.Count; n < size; n++) {
        _uiPieces[n].Show(size - 1 - n, instant);
      }
    }

    private void HideUI(bool instant = false) {
      DisableTip();

      for (int n = _unusedIndex, size = _uiPieces.Count; n < size; n++) {
        _uiPieces[n].Hide(n - _unusedIndex, instant);
      }
    }

    private void EnableTip() {
      // The tip appears only when the player can use gum now: usable state, no bubble power-up and
      // at least one gum stored.
      if (_isUsable && !BubblePowerup.isBeingUsed && count > 0) {
        _tip.Enable(true);
      }
    }

    private void DisableTip() {
      _tip.Enable(false);
    }

    /// <summary>
    /// Only the pop (false) reactivates the icons; UseUI has already inactivated them on use.
    /// </summary>
    private void OnGumStateChanged(bool state) {
      _isGumSpawned = state;

      if (_isActive && _isUsable) {
        if (!state) {
          ActivateUI(false);
        }
      }
    }

    private void OnBubblePowerupStateChanged(bool state) {
      if (_isActive && _isUsable) {
        if (state) {
          InactivateUI(false);
        } else {
          ActivateUI(false);
        }
      }
    }

    private void OnCoopModeChanged(CoopMode mode) {
      switch (mode) {
        case CoopMode.Single: {
          _isActive = false;
          HideUI(false);
        } break;
        case CoopMode.Coop: {
          _isActive = true;
          ShowUI(false);
        } break;
      }
    }

    /// <summary>
    /// Leaving Secondary for Primary inactivates the icons only if they were usable before.
    /// Entering Secondary activates them only when the UI is active and no bubble power-up runs;
    /// otherwise it inactivates them.
    /// </summary>
    private void OnCoopStateChanged(CoopState state) {
      switch (state) {
        case CoopState.Primary: {
          bool wasUsable = _isUsable;

          _isUsable = false;

          if (wasUsable && _coopManager.prevState == CoopState.Secondary) {
            InactivateUI(false);
          }
        } break;
        case CoopState.Secondary: {
          _isUsable = true;

          if (_isActive && !BubblePowerup.isBeingUsed) {
            ActivateUI(false);
          } else {
            InactivateUI(false);
          }
        } break;
      }
    }

    private void Subscribe() {
      _coopManager.onModeChanged += OnCoopModeChanged;
      _coopManager.onStateChanged += OnCoopStateChanged;
      BubblePowerup.onStateChange += OnBubblePowerupStateChanged;
      Gum.onStateChange += OnGumStateChanged;
    }

    private void Unsubscribe() {
      // Null check because teardown can run without InitInternal ever having assigned the coop
      // manager.
      if (null != _coopManager) {
        _coopManager.onModeChanged -= OnCoopModeChanged;
        _coopManager.onStateChanged -= OnCoopStateChanged;
      }

      BubblePowerup.onStateChange -= OnBubblePowerupStateChanged;
      Gum.onStateChange -= OnGumStateChanged;
    }
    #endregion
  }
}
