/*
 * Booster that, when idle, cancels the brake and asks the vehicle to boost for an acceleration
 * period plus a keep period. It schedules its own Unuse on a cooldown timer for their sum. Unuse
 * stops the timer, clears the vehicle's speed-boost flag and deactivates the holder.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class BoosterModificator : BaseModificator
{
    [SerializeField]
    private BoosterModificatorPreset _config;
    CooldownTimer _timer = new CooldownTimer();
    private BoosterModificatorHolder _holder;

    public override ModificatorName type=> ModificatorName.Booster;

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);
        _holder = (BoosterModificatorHolder) dispatcher.GetOrCreate(type, transform);
    }

    public override bool Use()
    {
        var isAvailable = false == _isInUse;
        if (isAvailable)
        {
            InformOnAnyUse();
            // Starting the booster cancels an active brake.
            _owner.Unuse(ModificatorName.Brake);
            var accelerationDuration = _config.accelerationDuration;
            var keepDuration         = _config.keepDuration;
            var totalDuration = accelerationDuration + keepDuration;

            // For example, 0.5 s of acceleration and 2 s of keep schedule Unuse after 2.5 s.
            _timer.Run(totalDuration, Unuse);
            _vehicle.Boost( accelerationDuration, keepDuration);
            _holder.Use();
            _isInUse = true;
        }
        return isAvailable;
    }

    public override void Unuse()
    {
        // The guard makes repeated Unuse calls, such as from the timer and from a battery or
        // brake, do nothing after the first.
        if ( false == _isInUse)
            return;

        base.Unuse();

        _timer.Stop();
        StopBoostEffect();
        _holder.Unuse();
    }

    private void StopBoostEffect()
    {
        var condition = _vehicle.condition;
        condition.isSpeedBoosted = false;
        _vehicle.condition = condition;
    }

}
