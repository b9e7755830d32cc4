/*
 * Shared base for cannon modificators. Subclasses call InitProjectiles after the base Init. It
 * checks a condition, then fetches the cannon holder anchored at _cannon. Finally it fills a pool
 * of projectiles under the race's projectile root and gives each one that holder.
 */
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseCannonModificator<T, P> : BaseModificator where T : BaseCannonProjectile<T> where P : BaseCannonModificatorPreset<T>
{
    [SerializeField]
    protected Transform _cannon;
    protected CannonModificatorHolder _holder;
    protected ComponentPool<T> _pool;

    protected abstract P preset { get; }

    protected void InitProjectiles( ModificatorHolderDispatcher dispatcher, System.Func<bool> ConditionDelegate)
    {
        // When the condition fails, _holder and _pool both stay null.
        if( false == ConditionDelegate.Invoke())
            return;

        var projectileRoot = UnitySemiSingleton<BaseRaceManager>.I.projectileRoot;

        _holder = (CannonModificatorHolder) dispatcher.GetOrCreate(type, _cannon);
        _pool=new ComponentPool<T>( preset.poolSize, preset.prefab, projectileRoot);            
        foreach (var projectile in _pool.list)
        {
            projectile.Init(_holder);
        }
    }
}
