/*
 * Adds an end scale, default 0.25, to the base projectile settings.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/Projectiles/SaltProjectilePreset")]
public class SaltProjectilePreset : BaseProjectilePreset
{
    [SerializeField]
    private float _endScale = 0.25f;
    
    public float endScale => _endScale;
}
