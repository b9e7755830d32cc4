/*
 * Tuning asset holding one keep duration for the stormshield effect, 8 by default.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/StormshieldModificatorPreset")]
public class StormshieldModificatorPreset : ScriptableObject
{
    public float keepDuration => _keepDuration;

    [SerializeField]
    private float _keepDuration = 8f;
}
