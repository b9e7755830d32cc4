/*
 * Abstract component that routes input to one focused zone at a time. Init activates the object,
 * takes the primary player and builds a name-to-zone dictionary from CaptureZones, initialising
 * each zone with this manager. Update then forwards UpdateInput to the current zone while updating
 * is on. OpenZone moves focus by closing the old zone before opening the new one. Name-based
 * methods ignore unknown names, and the indexer returns null for them.
 */
using System.Collections.Generic;

using UnityEngine;

using DALRITRO.Utilities;


public abstract class InputZoneManager : MonoBehaviour
{
    /// <summary>
    /// Gates Update; it starts false, so no zone gets UpdateInput until Init or Enable runs.
    /// </summary>
    protected bool _isUpdated;

    protected InputPlayer _player;

    protected InputZone _currentZone;
    protected Dictionary<ZoneName, InputZone> _zones;

    
    public InputZone this[ZoneName name]
    {
        get
        {
            _zones.TryGetValue(name, out var zone);
            return zone;
        }
    }
    

    /// <summary>
    /// Ensures the <see cref="InputZoneManager"/> is active and ready for interaction.
    /// </summary>
    /// <remarks>
    /// This method activates the <see cref="InputZoneManager"/> GameObject, retrieves the input player
    /// and initializes input zones. When it's called, zone management becomes operational,
    /// allowing the manager to respond to player input.
    /// </remarks>
    public virtual void Init()
    {
        // If the GameObject was inactive, activating it can run OnEnable, which hooks the
        // backlight hover events.
        gameObject.SetActive(true);

        CaptureInputPlayer();
        InitZones();

        _isUpdated = true;
    }

    /// <summary>
    /// Opens the specified input zone and sets focus.
    /// </summary>
    /// <param name="zoneName">The name of the zone to open.</param>
    public void OpenZone(ZoneName zoneName)
    {
        // Reopening the zone that already has focus is a no-op, so its OnClose and OnOpen do not
        // fire.
        if (null != _currentZone && _currentZone.zoneName == zoneName)
        {
            return;
        }

        if (!_zones.TryGetValue(zoneName, out var openingZone))
        {
            return;
        }

        if (null != _currentZone)
        {
            _currentZone.OnClose();
        }

        _currentZone = openingZone;

        _currentZone.OnOpen();
    }

    public void ShowBacklight()
    {
        if (null != _currentZone)
        {
            _currentZone.ShowBacklight();
        }
    }

    public void HideBacklight()
    {
        if (null != _currentZone)
        {
            _currentZone.HideBacklight();
        }
    }

    public void ShowBacklight(ZoneName zoneName, BaseBacklight backlight)
    {
        if (!_zones.TryGetValue(zoneName, out var zone))
        {
            return;
        }

        zone.ShowBacklight(backlight);
    }

    public void AddBacklight(ZoneName zoneName, BaseBacklight backlight)
    {
        if (!_zones.TryGetValue(zoneName, out var zone))
        {
            return;
        }

        zone.AddBacklight(backlight);
    }

    public void RemoveBacklight(ZoneName zoneName, BaseBacklight backlight)
    {
        if (!_zones.TryGetValue(zoneName, out var zone))
        {
            return;
        }

        zone.RemoveBacklight(backlight);
    }

    /// <summary>
    /// The indexer assignment replaces any zone stored under the same name. This requires Init to
    /// have created _zones first.
    /// </summary>
    public void AddZone(InputZone zone)
    {
        _zones[zone.zoneName] = zone;
        zone.Init(this);
    }

    public void LockZone(ZoneName zoneName)
    {
        if (!_zones.TryGetValue(zoneName, out var zone))
        {
            return;
        }

        zone.Lock();
    }

    public void UnlockZone(ZoneName zoneName)
    {
        if (!_zones.TryGetValue(zoneName, out var zone))
        {
            return;
        }

        zone.Unlock();
    }

    public void LockZones()
    {
        // LockZones and UnlockZones tolerate being called before Init, while _zones is still null.
        if (null == _zones)
        {
            return;
        }

        foreach (var zone in _zones.Values)
        {
            zone.Lock();
        }
    }

    public void UnlockZones()
    {
        if (null == _zones)
        {
            return;
        }

        foreach (var zone in _zones.Values)
        {
            zone.Unlock();
        }
    }

    /// <summary>
    /// Precondition: a current zone must already be set through OpenZone or SetCurrentZone, because
    /// _currentZone is dereferenced here without a check.
    /// </summary>
    public void Enable()
    {
        _isUpdated = true;
        _currentZone.OnOpen();
    }

    public void Disable()
    {
        _isUpdated = false;
        _currentZone.OnClose();
    }

    public void SetState(bool state)
    {
        if (state)
        {
            Enable();
            return;
        }

        Disable();
    }

    /// <summary>
    /// Unlike OpenZone, this changes focus silently: neither the old zone's OnClose nor the new
    /// zone's OnOpen runs.
    /// </summary>
    protected void SetCurrentZone(ZoneName zoneName)
    {
        if (!_zones.TryGetValue(zoneName, out var zone))
        {
            return;
        }

        _currentZone = zone;
    }

    /// <summary>
    /// By default the zones are every InputZone component on this GameObject; subclasses may
    /// override this to return another set.
    /// </summary>
    protected virtual InputZone[] CaptureZones()
    {
        return GetComponents<InputZone>();
    }

    private void CaptureInputPlayer()
    {
        _player = InputManager.I.primaryPlayer;
    }

    private void InitZones()
    {
        var inputZones = CaptureZones();
        if (null == inputZones)
        {
            return;
        }

        var length = inputZones.Length;

        _zones = new Dictionary<ZoneName, InputZone>(length, Comparers.ZoneNameComparer);

        for (int i = 0; i < length; ++i)
        {
            var zone = inputZones[i];
            // Add throws on a duplicate key, so each captured zone needs a distinct zoneName.
            _zones.Add(zone.zoneName, zone);
            zone.Init(this);
        }
    }

    private void Update()
    {
        if (!_isUpdated)
        {
            return;
        }

        if (null != _currentZone)
        {
            _currentZone.UpdateInput();
        }
    }

    private void OnEnter(int id)
    {
        // Hover ids reach the zone only when the primary player's input type is Keyboard and a
        // zone has focus. This relies on Init having set _player.
        if (InputType.Keyboard != _player.type || null == _currentZone)
        {
            return;
        }

        _currentZone.OnPointerEnter(id);
    }

    private void OnExit(int id)
    {
        if (InputType.Keyboard != _player.type || null == _currentZone)
        {
            return;
        }

        _currentZone.OnPointerExit(id);
    }

    /// <summary>
    /// Hover subscriptions follow the component's enabled state, so a disabled manager gets no
    /// backlight events. Overrides must call base to keep this behaviour.
    /// </summary>
    protected virtual void OnEnable()
    {
        BaseBacklight.onEnterID += OnEnter;
        BaseBacklight.onExitID += OnExit;
    }

    protected virtual void OnDisable()
    {
        BaseBacklight.onEnterID -= OnEnter;
        BaseBacklight.onExitID -= OnExit;
    }

    protected virtual void OnDestroy()
    {
    }
}
