/*
 * Brake that is available only while the vehicle reports it is brakable and the brake is idle. Use
 * cancels the booster, slows the vehicle to the preset speed and shifts the camera's influence
 * toward the vehicle. It also starts a delayed coroutine that calls Unuse after the deceleration
 * plus keep time. Unuse stops that coroutine and releases the camera over 0.25 s.
 */
using UnityEngine;
using DALRITRO.Utilities;

public class BrakeModificator : BaseModificator
{
    private const float kCameraInfluenceInDuration = 0.25f;
    private const float kCameraInfluenceOutDuration = 0.25f;
    private static readonly Vector2 kCameraInfluence = new Vector2( 0.5f, 0.5f);

    [SerializeField]
    private BrakeModificatorPreset _config;
    private Coroutine _coroutine;

    public override ModificatorName type => ModificatorName.Brake;

    public override bool isAvailable => _vehicle.condition.isBrakable && false == _isInUse;

    public override bool Use()
    {
        var isAvailable = this.isAvailable;
        if (isAvailable)
        {
            InformOnAnyUse();
            _owner.Unuse(ModificatorName.Booster);
            var speed = _config.speed;
            var keepDuration = _config.keepDuration;
            var decelerationDuration = _config.decelerationDuration;
            // For example, 0.3 s of deceleration and 1 s of keep end the brake after 1.3 s.
            var totalDuration = decelerationDuration + keepDuration;

            _coroutine = StartCoroutine(CoroutineUtility.DelayedAction(() => Unuse(), totalDuration));
            _vehicle.Brake( speed, decelerationDuration, keepDuration);
            _vehicle.cameraController.SetVehicle( kCameraInfluence, kCameraInfluenceInDuration);
            
            _isInUse = true;
        }
        return isAvailable;
    }

    public override void Unuse()
    {
        if ( false == _isInUse)
            return;
        
        base.Unuse();
        
        // Stopping the pending delayed call keeps it from firing later and ending a subsequent
        // brake early.
        CoroutineUtility.StopCoroutineSafe( this, ref _coroutine);
        _vehicle.cameraController.UnsetVehicle( kCameraInfluenceOutDuration);
    }

}
