/*
 * Switches the meteorite between a static steaming state and a wet state as the water level
 * changes, and plays a steam hiss once on its first contact with the water trigger after each
 * arming. While the meteorite is inside a catch trigger, level changes are ignored and the held
 * state is kept. Reaching a take-out trigger completes the challenge through RME_Manager. The glow
 * copies the meteorite's local position every frame.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class RME_Meteorite : MonoBehaviour
{
    [SerializeField] private Rigidbody2D _rigidbody;
    [SerializeField] private BuoyancyEffector2D _buoyancy;
    [SerializeField] private Collider2D _waterTrigger;
    [SerializeField] private ParticleSystem _steam;
    [SerializeField] private AudioSource _audioSource;
    [SerializeField] private Transform _glowTransform;
    [SerializeField] private Transform _selfTranfsorm;

    private Action _callback;
    private bool _isCatched;

    private void Awake()
    {
        // Starts dry: steam on, a static body and the water trigger disabled, so no sound can fire
        // yet.
        SetCurrentLevel(RME_Water.Level.None);
    }

    private void Update()
    {
        UpdateGlowPosition();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other == _waterTrigger)
        {
            RaiseTriggerCallback();
        }
    }

    public void UpdateCatchState(bool isCatched)
    {
        _isCatched = isCatched;
    }

    private void RaiseTriggerCallback()
    {
        // Clearing after the call makes the sound play once until SetTargetLevel arms it again.
        if (_callback != null)
        {
            _callback();
            _callback = null;
        }
    }

    public void TakeOut()
    {
        UnitySemiSingleton<RME_Manager>.I.ChallengeComplete();
    }

    private void UpdateGlowPosition()
    {
        _glowTransform.localPosition = _selfTranfsorm.localPosition;
    }

    public void SetCurrentLevel(RME_Water.Level сurrentLevel)
    {
        if (_isCatched)
        {
            return;
        }

        switch (сurrentLevel)
        {
            case RME_Water.Level.None:
            case RME_Water.Level.Low:
                EnableMeteoriteSteam(true);
                EnableDynamicRigidbody(false, false);
                break;
        }
    }

    public void SetTargetLevel(RME_Water.Level targetLevel)
    {
        if (_isCatched)
        {
            return;
        }

        // Example: High stops the steam, makes the body dynamic and arms the hiss; Medium does the
        // same but keeps the body static; None and Low only disarm the hiss, leaving steam and
        // body as SetCurrentLevel set them.
        switch (targetLevel)
        {
            case RME_Water.Level.High:
                EnableMeteoriteSteam(false);
                EnableDynamicRigidbody(true);
                SetWaterTriggerCallback();
                break;

            case RME_Water.Level.Medium:
                EnableMeteoriteSteam(false);
                EnableDynamicRigidbody(false);
                SetWaterTriggerCallback();
                break;

            case RME_Water.Level.None:
            case RME_Water.Level.Low:
                ClearWaterTriggerCallback();
                break;
        }
    }

    private void SetWaterTriggerCallback() => _callback = PlaySteamSound;
    private void ClearWaterTriggerCallback() => _callback = null;

    private void EnableMeteoriteSteam(bool isEnabled)
    {
        var module = _steam.emission;
        module.enabled = isEnabled;
    }

    private void PlaySteamSound()
    {
        _audioSource.Play();
    }

    private void EnableDynamicRigidbody(bool isDynamic, bool triggerCallbacks = true)
    {
        _rigidbody.bodyType = isDynamic ? RigidbodyType2D.Dynamic : RigidbodyType2D.Static;
        // The water trigger is switched along with the body, so the dry state cannot raise the
        // entry callback.
        _waterTrigger.enabled = triggerCallbacks;
    }
}
