/*
 * Bumper that can be activated only when the base availability holds and the vehicle's juicer
 * modificator, if any, is not in use. Once active it stays on until the holder raises onUnuse or a
 * usual hit comes from a dangerous damager while the vehicle is not invulnerable. Four damager
 * types count as harmless and never end it.
 */
using UnityEngine;

public class BumperModificator : BaseModificator
{
    private BumperModificatorHolder _holder;
    private BaseModificator _juicerModificator;

    public override ModificatorName type => ModificatorName.Bumper;

    public override bool isAvailable
    {
        get
        {
            var isAvailable = base.isAvailable;
            
            if (null != _juicerModificator)
            {
                // An active juicer blocks the bumper; a null juicer skips this check.
                isAvailable &= _juicerModificator.isUsed == false; 
            }
            
            return isAvailable;    
        }
    }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);
        
        _holder = (BumperModificatorHolder) dispatcher.GetOrCreate(type, transform);
        _holder.onUnuse += Unuse;
        _vehicle.onUsualHit += OnHit;
        
        // Looked up once during Init, so the lookup reflects the vehicle's modificators at that
        // moment.
        _juicerModificator = _vehicle.modificatorController.GetModificator(ModificatorName.Juicer);
    }

    public override bool Use()
    {
        var isAvailable = this.isAvailable;
        if (isAvailable)
        {
            _isInUse = true;
            _holder.Use();
            
            InformOnAnyUse();
        }
        return isAvailable;
    }

    public override void Unuse()
    {
        if (false == _isInUse)
            return;

        base.Unuse();
        
        _holder.Unuse();
    }

    private void OnHit( IVehicleDamager damager)
    {
        // Hits during invulnerability never end the bumper.
        if (_vehicle.isInvulnerable)
            return;
            
        if (IsDangerous(damager))
        {
            Unuse();
        }
    }

    private static bool IsDangerous( IVehicleDamager damager)
    {
        // A hit with no damager is treated as harmless.
        if( null == damager)
            return false;
            
        var damagerType = damager.damagerType;
        if ( (DamagerType.RisingBoxHero == damagerType) 
        || (DamagerType.Goat == damagerType) 
        || (DamagerType.SpaceDeliveryOrange == damagerType) 
        || (DamagerType.SpaceDeliveryTomato == damagerType))
        {
            return false;
        }
        
        return true;
    }
}
