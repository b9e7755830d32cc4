/*
 * Cannon preset binding the SprayProjectile prefab to the inherited pool size. It adds an approach
 * time, a minimum distance to target and a speed cap, each with an editor default.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/SprayModificatorPreset")]
public class SprayModificatorPreset : BaseCannonModificatorPreset<SprayProjectile>
{
    [SerializeField]
    private SprayProjectile _prefab;

    public override SprayProjectile prefab => _prefab;
    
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
