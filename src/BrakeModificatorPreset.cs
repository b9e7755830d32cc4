/*
 * Tuning asset with a speed value and two durations for the brake effect, a deceleration phase and
 * a keep phase, defaulting to 0.25, 0.5 and 0.6.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/BrakeModificatorPreset")]
public class BrakeModificatorPreset : ScriptableObject
{
    public float                speed => _speed;
    public float decelerationDuration => _decelerationDuration;
    public float            keepDuration  => _keepDuration;
    
    [SerializeField]
    private float _speed = 0.25f;

    [SerializeField]
    private float _decelerationDuration = 0.5f;

    [SerializeField]
    private float _keepDuration = 0.6f;
}
