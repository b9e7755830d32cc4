/*
 * Cannon preset binding the SaplingProjectile prefab to the inherited pool size. It adds an
 * approach time, a minimum distance to target and a speed cap, defaulting to 0.2, 0.05 and 5.6.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/SaplingModificatorPreset")]
public class SaplingModificatorPreset : BaseCannonModificatorPreset<SaplingProjectile>
{
    [SerializeField]
    private SaplingProjectile _prefab;

    public override SaplingProjectile prefab => _prefab;
    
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
