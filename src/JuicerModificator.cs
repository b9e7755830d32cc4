/// <summary>
/// Keeps a juicer effect on until the holder ends it or the vehicle takes a dangerous hit. Init
/// routes the holder's onUnuse and the vehicle's usual-hit event back into this object. It also
/// looks up the owner's bumper, whose use blocks the juicer. Unuse returns early when the juicer is
/// not in use, so both paths can call it at any time.
/// </summary>
public class JuicerModificator : BaseModificator
{
    private JuicerModificatorHolder _holder;
    private BumperModificator _bumperModificator;

    public override ModificatorName type { get { return ModificatorName.Juicer; } }
    /// <summary>
    /// The juicer needs both the base availability and a bumper that is not in use.
    /// </summary>
    public override bool isAvailable { get { return base.isAvailable & !_bumperModificator.isUsed; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        _holder = (JuicerModificatorHolder)dispatcher.GetOrCreate(type, transform);
        _holder.onUnuse += Unuse;

        _vehicle.onUsualHit += OnHit;

        _bumperModificator = (BumperModificator)owner.GetModificator(ModificatorName.Bumper);
    }
    public override bool Use()
    {
        bool isUsable = isAvailable;

        if (isUsable)
        {
            _isInUse = true;
            _holder.Use();

            InformOnAnyUse();
        }

        return isUsable;
    }
    public override void Unuse()
    {
        if (!_isInUse)
        {
            return;
        }

        base.Unuse();

        _holder.Unuse();
    }

    private void OnHit(IVehicleDamager damager)
    {
        // Hits taken while the vehicle is invulnerable never end the juicer.
        if (_vehicle.isInvulnerable)
        {
            return;
        }

        if (IsDangerous(damager))
        {
            Unuse();
        }
    }

    private static bool IsDangerous(IVehicleDamager damager)
    {
        if (null == damager)
        {
            return false;
        }

        // A null damager and the three listed types are harmless. Any other type, for example
        // Lake, ends the juicer.
        DamagerType damagerType = damager.damagerType;
        switch (damagerType)
        {
            case DamagerType.RisingBoxHero:
            case DamagerType.FatCar:
            case DamagerType.Thunderbolt:
                return false;
        }

        return true;
    }
}
