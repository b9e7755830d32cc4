/*
 * Tuning asset holding a single keep duration for the flamethrower effect, 1 by default.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/FlamethrowerModificatorPreset")]
public class FlamethrowerModificatorPreset : ScriptableObject
{
    public float keepDuration => _keepDuration;

    [SerializeField]
    private float _keepDuration = 1f;
}
