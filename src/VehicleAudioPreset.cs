/*
 * Holds vehicle audio tuning as a ScriptableObject asset. Private serialized fields carry the
 * editor values and their defaults. After each deserialization they are copied into public
 * NonSerialized fields, which are the ones other code reads. Writing to the public fields changes
 * only the runtime copy: the next deserialization overwrites it, and OnBeforeSerialize writes
 * nothing back, so such writes never reach the asset.
 */
using System;
using UnityEngine;

/// <summary>
/// Adds an editor menu entry that creates a new preset asset named VehicleAudioPreset.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Vehicles/VehicleAudioPreset",
                 fileName = "VehicleAudioPreset")]
public class VehicleAudioPreset : ScriptableObject, ISerializationCallbackReceiver
{
    [Header("Engine")]
    [SerializeField] float _engineLoopFadeInDelay = 2f;
    [SerializeField] float _engineLoopFadeInDuration = 0.5f;
    [SerializeField] float _engineStopDuration = 0.25f;
    [SerializeField] float _enginePropellerFadeDuration = 0.25f;
    [SerializeField] float _engineNormalPitch = 1f;
    [SerializeField] float _engineHighPitch = 1.5f;
    [SerializeField] float _engineNormalPitchDuration = 0.1f;
    [SerializeField] float _engineHighPitchDuration = 0.5f;

    [Header("Suspension")]
    [SerializeField] RandomAudioClipContainer _highSuspensionSoundContainer;
    [SerializeField] RandomAudioClipContainer _lowSuspensionSoundContainer;

    [Tooltip("Depends on vehicle damage")]
    [SerializeField] FloatRange _highSuspensionForceThreshold = new FloatRange(120f, 160f);
    [Tooltip("Depends on vehicle damage")]
    [SerializeField] FloatRange _lowSuspensionForceThreshold = new FloatRange(105f, 145f);

    [Header("Horn")]
    [SerializeField] float _hornCooldownDelay = 0.5f;
    /// <summary>
    /// The default horn pitch range spans 0.1 on either side of 1.
    /// </summary>
    [SerializeField] FloatRange _hornPitch = new FloatRange(0.9f, 1.1f);

    // Engine
    [NonSerialized] public float engineLoopFadeInDelay;
    [NonSerialized] public float engineLoopFadeInDuration;
    [NonSerialized] public float engineStopDuration;
    [NonSerialized] public float enginePropellerFadeDuration;
    [NonSerialized] public float engineNormalPitch;
    [NonSerialized] public float engineHighPitch;
    [NonSerialized] public float engineNormalPitchDuration;
    [NonSerialized] public float engineHighPitchDuration;

    // Suspension
    [NonSerialized] public RandomAudioClipContainer highSuspensionSoundContainer;
    [NonSerialized] public RandomAudioClipContainer lowSuspensionSoundContainer;
    [NonSerialized] public FloatRange highSuspensionForceThreshold;
    [NonSerialized] public FloatRange lowSuspensionForceThreshold;

    // Horn
    [NonSerialized] public float hornCooldownDelay;
    [NonSerialized] public FloatRange hornPitch;

    /// <summary>
    /// Every serialized field needs a matching public field and an assignment here; a field left
    /// out keeps the type's default value at runtime.
    /// </summary>
    void CopySerialized()
    {
        // Engine
        engineLoopFadeInDelay = _engineLoopFadeInDelay;
        engineLoopFadeInDuration = _engineLoopFadeInDuration;
        engineStopDuration = _engineStopDuration;
        enginePropellerFadeDuration = _enginePropellerFadeDuration;
        engineNormalPitch = _engineNormalPitch;
        engineHighPitch = _engineHighPitch;
        engineNormalPitchDuration = _engineNormalPitchDuration;
        engineHighPitchDuration = _engineHighPitchDuration;

        // Suspension
        highSuspensionSoundContainer = _highSuspensionSoundContainer;
        lowSuspensionSoundContainer = _lowSuspensionSoundContainer;
        highSuspensionForceThreshold = _highSuspensionForceThreshold;
        lowSuspensionForceThreshold =  _lowSuspensionForceThreshold;

        // Horn
        hornCooldownDelay = _hornCooldownDelay;
        hornPitch = _hornPitch;
    }

    /// <summary>
    /// Unity calls this after each deserialization of the asset, so the public fields are refreshed
    /// whenever the serialized values are loaded.
    /// </summary>
    void ISerializationCallbackReceiver.OnAfterDeserialize() => CopySerialized();

    void ISerializationCallbackReceiver.OnBeforeSerialize()
    {
        // no need returning _serialized* values back: serialized members won't be used anywhere.
    }
}
