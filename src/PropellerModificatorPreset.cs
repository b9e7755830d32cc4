/*
 * Tuning asset for the propeller effect: a height, a takeoff duration and a keep duration,
 * defaulting to 0.3, 0.5 and 4.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/PropellerModificatorPreset")]
public class PropellerModificatorPreset : ScriptableObject
{
    public float height => _height;

    public float takeoffDuration => _takeoffDuration;

    public float keepDuration => _keepDuration;
    
    [SerializeField]
    private float _height = 0.3f;

    [SerializeField]
    private float _takeoffDuration = 0.5f;

    [SerializeField]
    private float _keepDuration = 4f;
}
