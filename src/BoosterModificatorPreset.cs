/*
 * Tuning asset holding two durations for the booster effect, an acceleration phase and a keep
 * phase, defaulting to 0.5 and 4.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/BoosterModificatorPreset")]
public class BoosterModificatorPreset : ScriptableObject
{
    public float accelerationDuration => _accelerationDuration;

    public float keepDuration => _keepDuration;

    [SerializeField]
    private float _accelerationDuration = 0.5f;

    [SerializeField]
    private float _keepDuration = 4f;
}
