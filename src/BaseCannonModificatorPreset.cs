/*
 * Asset base pairing a projectile prefab of type T with a pool size, default 4.
 */
using UnityEngine;

public abstract class BaseCannonModificatorPreset<T> : ScriptableObject
    where T : BaseCannonProjectile<T>
{
    public abstract T prefab { get; }
    
    public int poolSize => _poolSize;
    
    [SerializeField]
    protected int _poolSize = 4;
}
