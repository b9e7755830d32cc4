/*
 * Cannon preset binding the SaltProjectile prefab to the inherited pool size. Its approach time,
 * minimum distance to target and speed cap have the same defaults as the other cannon presets.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/SaltModificatorPreset")]
public class SaltModificatorPreset : BaseCannonModificatorPreset<SaltProjectile>
{
    [SerializeField]
    private SaltProjectile _prefab;

    public override SaltProjectile prefab => _prefab;
    
    public float approachTime => _approachTime;
    public float minDistToTarget => _minDistToTarget;
    public float maxSpeed => _maxSpeed;

    [SerializeField]
    private float _approachTime = 0.2f;
    
    [SerializeField]
    private float _minDistToTarget = 0.05f;
    
    [SerializeField]
    private float _maxSpeed = 5.6f;
}
