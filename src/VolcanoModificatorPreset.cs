/*
 * Cannon preset binding the VolcanoProjectile prefab to the inherited pool size. It adds an
 * approach time, a minimum distance to target and a speed cap, defaulting to 0.2, 0.05 and 5.6.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/VolcanoModificatorPreset")]
public class VolcanoModificatorPreset : BaseCannonModificatorPreset<VolcanoProjectile>
{
    [SerializeField]
    private VolcanoProjectile _prefab;

    public override VolcanoProjectile prefab => _prefab;
    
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
