/*
 * Cannon preset binding the CarrotProjectile prefab to the inherited pool size. It adds an
 * approach time, a minimum distance to target and a speed cap, each with an editor default.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObjects/Race/Modificators/CarrotModificatorPreset")]
public class CarrotModificatorPreset : BaseCannonModificatorPreset<CarrotProjectile>
{
    [SerializeField]
    private CarrotProjectile _prefab;

    public override CarrotProjectile prefab => _prefab;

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
