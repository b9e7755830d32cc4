/*
 * Holds timing and speed values for a driver thrown from the vehicle and sliding. After each
 * deserialization, the serialized private fields are copied into public non-serialized fields.
 * Runtime code reads and can change these copies without touching the serialized values.
 */
using System;
using UnityEngine;

[CreateAssetMenu(
menuName = "ScriptableObjects/Race/DriverFlyoutConfig",
fileName = "New_DriverFlyoutConfig")]
public class DriverFlyoutConfig : ScriptableObject, ISerializationCallbackReceiver
{
    [SerializeField] private float _minHorizontalSpeed = 1f;
    [SerializeField] private float _verticalSpeed = 2f;
    [SerializeField] private float _slideDuration = .5f;
    [SerializeField] private float _slideParticlesStopDelay = .5f;
    [SerializeField] private float _slideSlowdownDelay = 1f;
    [SerializeField] private float _slideAudioFadeInDuration = 0.1f;
    [SerializeField] private float _slideAudioFadeOutDuration = 0.25f;

    /// <summary>
    /// Changes to these fields are never written back, because OnBeforeSerialize does nothing. The
    /// next deserialization overwrites them with the serialized values.
    /// </summary>
    [NonSerialized] public float minHorizontalSpeed;
    [NonSerialized] public float verticalSpeed;
    [NonSerialized] public float slideDuration;
    [NonSerialized] public float slideParticlesStopDelay;
    [NonSerialized] public float slideSlowdownDelay;
    [NonSerialized] public float slideAudioFadeInDuration;
    [NonSerialized] public float slideAudioFadeOutDuration;

    private void CopySerialized()
    {
        minHorizontalSpeed = _minHorizontalSpeed;
        verticalSpeed = _verticalSpeed;
        slideDuration = _slideDuration;
        slideParticlesStopDelay = _slideParticlesStopDelay;
        slideSlowdownDelay = _slideSlowdownDelay;
        slideAudioFadeInDuration = _slideAudioFadeInDuration;
        slideAudioFadeOutDuration = _slideAudioFadeOutDuration;
    }

    void ISerializationCallbackReceiver.OnAfterDeserialize()
    {
        // Runs whenever Unity deserializes the asset, so the public copies are refreshed on each
        // load.
        CopySerialized();
    }

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
        // Do nothing
    }
}
