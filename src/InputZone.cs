/*
 * A MonoBehaviour base for an input area that is bound to one input player and keeps a set of
 * backlights keyed by id, at most one of which is marked current. Init must run first: it resolves
 * the input player and subscribes to its input-type changes, registers the inspector-assigned
 * persistent backlights, and makes the first of them both default and current. Pointer enter and
 * exit show or hide registered backlights by id. Protected helpers show the current, default or a
 * fallback backlight, optionally with a click sound. Subclasses supply the zone name and per-frame
 * input handling, and lock state here is only a flag.
 */
using DALRITRO.Utilities;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.Assertions;


public abstract class InputZone : MonoBehaviour, IInputZone {

    public abstract ZoneName zoneName { get; }

    public InputZoneManager owner {
        get { return _owner; }
    }

    /// <summary>
    /// The setter goes through Unlock and Lock rather than the field, so subclass overrides of
    /// those methods also run.
    /// </summary>
    public bool isUnlocked {
        get { return _isUnlocked; }
        set {
            if (value) {
                Unlock();
            } else {
                Lock();
            }
        }
    }

    /// <summary>
    /// Assigning a name re-resolves the input player, which can move the input-type subscription to
    /// another player.
    /// </summary>
    public InputPlayer.Name inputPlayerName {
        get { return _inputPlayerName; }
        set {
            _inputPlayerName = value;
            UpdateInputPlayer();
        }
    }

    /// <summary>
    /// Keeps the isCurrent flags in step: the outgoing backlight is cleared and the incoming one
    /// set, and assigning null only clears.
    /// </summary>
    protected BaseBacklight currentBacklight {
        get { return _currentBacklight; }
        set {
            if (null != _currentBacklight) {
                _currentBacklight.isCurrent = false;
            }
            _currentBacklight = value;
            if (null != _currentBacklight) {
                _currentBacklight.isCurrent = true;
            }
        }
    }

    protected BaseBacklight defaultBacklight {
        get { return _defaultBacklight; }
    }

    protected InputPlayer inputPlayer {
        get { return _inputPlayer; }
    }


    [SerializeField]  InputPlayer.Name _inputPlayerName;
    [SerializeField]
    [FormerlySerializedAs("persistentBacklights")]
    protected BaseBacklight[] _persistentBacklights;

    /// <summary>
    /// Keyed by each backlight's id; AddBacklight refuses a second entry with the same id.
    /// </summary>
    protected readonly Dictionary<int, BaseBacklight> _backlights = new Dictionary<int, BaseBacklight>();

    BaseBacklight _defaultBacklight;
    BaseBacklight _currentBacklight;
    InputPlayer _inputPlayer;
    InputZoneManager _owner;
    bool _isUnlocked;


    public abstract void UpdateInput();


    public virtual void OnOpen()
    {
    }

    public virtual void OnClose()
    {
    }

    /// <summary>
    /// Unsubscribes so the input player stops calling UpdateInputType on a destroyed zone.
    /// </summary>
    protected virtual void OnDestroy()
    {
        if (_inputPlayer != null) {
            _inputPlayer.inputTypeChanged -= UpdateInputType;
        }
    }


    /// <summary>
    /// Order matters: AddBacklight reads _inputPlayer.type, so the player must be resolved before
    /// backlights are registered, and the default can only be captured once they are registered.
    /// </summary>
    public virtual void Init(InputZoneManager owner)
    {
        _owner = owner;
        UpdateInputPlayer();
        AddPersistentBacklights();
        CaptureDefaultBacklight();
    }

    protected virtual void AddPersistentBacklights()
    {
        for (int i = 0, n = _persistentBacklights.Length; i < n; i++) {
            AddBacklight(_persistentBacklights[i]);
        }
    }

    /// <summary>
    /// With an empty persistent array, the default and current backlights stay unset.
    /// </summary>
    protected virtual void CaptureDefaultBacklight()
    {
        if (_persistentBacklights.Length > 0) {
            _defaultBacklight = _persistentBacklights[0];
            currentBacklight = _defaultBacklight;
        }
    }


    // implement IInputZone

    public virtual void OnPointerEnter(int backlightID)
    {
        BaseBacklight backlight;
        // Ids that were never registered are ignored.
        if (_backlights.TryGetValue(backlightID, out backlight)) {
            ShowBacklight(backlight);
        }
    }

    public virtual void OnPointerExit(int backlightID)
    {
        BaseBacklight backlight;
        if (_backlights.TryGetValue(backlightID, out backlight)) {
            backlight.Hide();
        }
    }

    public virtual void Lock() {
        _isUnlocked = false;
    }

    public virtual void Unlock() {
        _isUnlocked = true;
    }


    // Public interface

    public bool AddBacklight(BaseBacklight backlight)
    {
        // Returns false for null or for an id that is already present, leaving the existing entry
        // in place. Otherwise it registers, initialises and passes the player's current input type
        // to the backlight.
        if (null == backlight) {
            return false;
        }

        var id = backlight.id;
        if (_backlights.ContainsKey(id)) {
            return false;
        }

        _backlights.Add(id, backlight);
        backlight.Init();
        backlight.UpdateInputType(_inputPlayer.type);

        return true;
    }

    /// <summary>
    /// Returns false when the id is not registered. A removed default is cleared, and a removed
    /// current falls back to the default, which may be null. The field is written directly here, so
    /// the outgoing backlight's isCurrent is cleared explicitly at the end.
    /// </summary>
    public bool RemoveBacklight(BaseBacklight backlight)
    {
        if (null == backlight) {
            return false;
        }

        if (!_backlights.Remove(backlight.id)) {
            return false;
        }

        if (_defaultBacklight == backlight) {
            _defaultBacklight = null;
        }
        if (_currentBacklight == backlight) {
            _currentBacklight = _defaultBacklight;
            if (null != _currentBacklight) {
                _currentBacklight.isCurrent = true;
            }
        }
        backlight.isCurrent = false;

        return true;
    }

    public void ShowBacklight()
    {
        if (null != _currentBacklight) {
            _currentBacklight.Show();
        }
    }

    public void HideBacklight()
    {
        if (null != _currentBacklight) {
            _currentBacklight.Hide();
        }
    }

    /// <summary>
    /// Goes through the property, so the old backlight loses its isCurrent flag; it is not hidden.
    /// </summary>
    public void DiscardCurrentBacklight()
    {
        currentBacklight = null;
    }

    // Protected helpers

    protected void HideBacklight(BaseBacklight backlight)
    {
        if (null != backlight) {
            backlight.Hide();
        }
    }

    /// <summary>
    /// Expects a non-null backlight. It becomes current only if it differs from the current one and
    /// is accessible, and the old current is hidden first. It is shown either way, and this version
    /// always returns true; overrides may return false, which ShowBacklightIfNotActive respects.
    /// </summary>
    public virtual bool ShowBacklight(BaseBacklight backlight)
    {
        if (backlight != _currentBacklight &&
            backlight.isAccessible) {

            HideBacklight(_currentBacklight);
            currentBacklight = backlight;
        }

        backlight.Show();

        return true;
    }

    protected void ShowDefaultBacklight(bool withSound = false)
    {
        ShowBacklightIfNotActive(_defaultBacklight, withSound);
    }

    /// <summary>
    /// The fallback is tried only when the current backlight is null, inaccessible or already
    /// active. For example, if current is already active, the first call returns false and the
    /// fallback is shown with sound if it qualifies.
    /// </summary>
    protected void ShowCurrentBacklightOrGivenWithSound(BaseBacklight fallback)
    {
        if (ShowBacklightIfNotActive(currentBacklight, true)) {
            return;
        }

        ShowBacklightIfNotActive(fallback, true);
    }

    /// <summary>
    /// Does nothing and returns false for a null, inaccessible or already active backlight. The
    /// sound plays only after a successful show.
    /// </summary>
    protected bool ShowBacklightIfNotActive(BaseBacklight backlight, bool withSound)
    {
        if (null == backlight ||
            !backlight.isAccessible ||
            backlight.isActive) {
            return false;
        }

        if (!ShowBacklight(backlight)) {
            return false;
        }

        if (withSound) {
            PlayClickSound();
        }

        return true;
    }

    protected void LockBacklights()
    {
        foreach (var backlight in _backlights.Values) {
            backlight.Lock();
        }
    }

    protected void UnlockBacklights()
    {
        foreach (var backlight in _backlights.Values) {
            backlight.Unlock();
        }
    }

    protected virtual void PlayClickSound() {
        GameUIAudioReceiver.I.Click();
    }

    /// <summary>
    /// The first player found with masterMenu set opens the master menu and stops the loop.
    /// </summary>
    protected bool CheckMasterMenuForAllInputPlayers()
    {
        foreach (var player in InputManager.I.players) {
            if (player.masterMenu) {
                MasterMenu.I.Show(MasterMenuResetMode.None, 0f, false);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// True only when a current backlight exists, is active, and its own UpdateInput reports that
    /// it handled the input.
    /// </summary>
    protected bool CheckCurrentBacklightInput()
    {
        var backlight = currentBacklight;
        if (backlight != null &&
            backlight.isActive &&
            backlight.UpdateInput(_inputPlayer)) {
            return true;
        }

        return false;
    }


    /// <summary>
    /// The subscription changes only when the resolved instance differs, so setting the same name
    /// again does not subscribe twice. On a change, every registered backlight receives the new
    /// player's type.
    /// </summary>
    void UpdateInputPlayer()
    {
        var oldInputPlayer = _inputPlayer;
        _inputPlayer = InputManager.I.players[_inputPlayerName];

        if (_inputPlayer != oldInputPlayer) {

            // Update event subscription

            if (oldInputPlayer != null) {
                oldInputPlayer.inputTypeChanged -= UpdateInputType;
            }
            _inputPlayer.inputTypeChanged += UpdateInputType;

            UpdateInputType(_inputPlayer.type);
        }
    }

    void UpdateInputType(InputType inputType)
    {
        foreach (var backlight in _backlights.Values) {
            backlight.UpdateInputType(inputType);
        }
    }

} // InputZone
