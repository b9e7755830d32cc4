/*
 * A mole damager that starts moving when a vehicle body enters the obstacle's trigger. Its speed
 * is derived from the vehicle, and its travel distance and start offset are read from the preset
 * at each spawn. The trigger turns itself off after firing, so the damager runs once per spawn.
 * Its distance plus start offset forms length, which is added to generatorOffset. A hit marks the
 * pass as failed and vibrates.
 */
using UnityEngine;
using Obstacles.MoleInternal;


public class MoleObstacle : BaseUsualObstacle
{
    [SerializeField] MoleObstaclePreset _preset = default;
    [SerializeField] BaseVibrationPreset _vibrationPreset = default;
    [SerializeField] Collider2D _trigger = default;
    [SerializeField] protected MoleDamager _damager = default;

    GameObject _gameObject;
    float _distance;
    float _startOffset;


    public override UsualObstacleType type { get { return UsualObstacleType.Mole; } }
    public override float length { get { return _distance + _startOffset; } }
    public override float generatorOffset { get { return base.generatorOffset + length; } }


    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            var vehicleBodyTrigger = other.GetComponent<BodyTriggerController>();
            if (null != vehicleBodyTrigger)
            {
                var vehicle = vehicleBodyTrigger.vehicle;
                // The damager's speed scales with the vehicle's normal speed. For example, a
                // normal speed of 10 and a speedFactor of 1.5 give 15.
                var speed = vehicle.normalSpeed * _preset.speedFactor;

                _damager.Run(speed, _distance, _startOffset);

                _trigger.enabled = false;
            }
        }
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _damager.Init(OnVehicleHit);

        _gameObject = gameObject;
    }

    public override void OnPush()
    {
        base.OnPush();

        _trigger.enabled = false;
        // The damager is reinitialised and the trigger switched off before the object is
        // deactivated, so a reused mole starts idle.
        _damager.Reinit();
        _gameObject.SetActive(false);
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);

        // Reading these at spawn keeps length and generatorOffset in step with the preset for this
        // placement.
        _distance = _preset.distance;
        _startOffset = _preset.startOffset;

        _trigger.enabled = true;
        _gameObject.SetActive(true);
    }


    void OnVehicleHit()
    {
        PassTriggerHelper.SetFailureIfRequired(ref _passState);

        Vibrate();
    }

    void Vibrate()
    {
        if (null != _vibrationPreset)
            VibrationHelper.Vibrate(_vibrationPreset);
    }
}
