/*
 * A pit trigger that reacts to a vehicle body moving through it. The first VehicleBody collider to
 * enter is tracked. On each stay callback its horizontal speed is measured from its change in
 * position, and the particle system is moved onto it. When the particles are idle and the speed
 * reaches the threshold, they play and a vibration fires. Enabling clears the tracked vehicle and
 * turns the collider and emission on, and disabling turns them off.
 */
using UnityEngine;


public class PitDamager : MonoBehaviour
{
    const float kSpeedThreshold = 0.1f;

    [SerializeField] ParticleSystem _particles = default;
    [SerializeField] BaseVibrationPreset _vibrationPreset = default;

    ParticleSystem.EmissionModule _particlesEmission;
    Collider2D _collider;

    Collider2D _vehicleCollider;
    Transform _vehicleTransform;
    Transform _particlesTransform;
    Vector3 _oldVehiclePosition;


    /// <summary>
    /// Awake runs before OnEnable, so the collider and emission module are cached before OnEnable
    /// uses them.
    /// </summary>
    void Awake()
    {
        CaptureComponents();
    }

    void OnEnable()
    {
        // Clearing the tracked collider means a re-enabled pit ignores stay events until a vehicle
        // enters again.
        _vehicleCollider = null;

        _collider.enabled = true;
        _particlesEmission.enabled = true;
    }

    void OnDisable()
    {
        _collider.enabled = false;
        _particlesEmission.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("VehicleBody"))
        {
            _vehicleCollider = other;
            _vehicleTransform = _vehicleCollider.transform;
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other == _vehicleCollider)
        {
            var deltaTime = Time.deltaTime;
            // A zero deltaTime would make the speed division meaningless, so that frame is
            // skipped.
            if (deltaTime > 0f)
            {
                var position = _vehicleTransform.position;
                // Speed is the horizontal distance since the last sample divided by deltaTime. For
                // example, moving 0.05 in 0.02 s gives 2.5, which is above the 0.1 threshold.
                var speedX = Mathf.Abs(position.x - _oldVehiclePosition.x) / deltaTime;

                _oldVehiclePosition = position;
                _particlesTransform.position = _vehicleTransform.position;

                // Playing only when the particles are not emitting keeps one burst and one
                // vibration from restarting every frame.
                if (!_particles.isEmitting && speedX >= kSpeedThreshold)
                {
                    _particles.Play();

                    Vibrate();
                }
            }
        }
    }


    void Vibrate()
    {
        if (null != _vibrationPreset)
            VibrationHelper.Vibrate(_vibrationPreset);
    }


    void CaptureComponents()
    {
        _collider = GetComponent<Collider2D>();
        _particlesTransform = _particles.transform;
        _particlesEmission = _particles.emission;
    }
}
