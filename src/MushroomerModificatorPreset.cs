/*
 * Tuning asset holding a single spear speed for the mushroomer effect, default 1.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/MushroomerModificatorPreset")]
public class MushroomerModificatorPreset : ScriptableObject
{
    [SerializeField]
    private float _spearSpeed = 1f;
    
    public float spearSpeed => _spearSpeed;
}
