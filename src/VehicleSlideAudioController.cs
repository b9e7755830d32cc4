/*
 * Plays a sliding sound while the vehicle is crashed and touching particle-emitting surfaces. Init
 * subscribes to the contact reporter and Clear unsubscribes. Contacts start the sound on the first
 * entry and stop it when the last one exits. Each frame, while there is contact and the vehicle is
 * crashed, the volume follows the vehicle's horizontal speed.
 */
using UnityEngine;
using SC.Math;

public class VehicleSlideAudioController : MonoBehaviour
{
    private static readonly FloatRange kVolumeRange = new FloatRange(0f, 1f);

    [SerializeField] private BaseVehicleController _vehicle = null;

    [SerializeField] private AudioSource _audio = null;

    [SerializeField] private SurfaceContactReporter _reporter = null;

    /// <summary>
    /// The horizontal speed range that maps onto volume 0 to 1 in Update.
    /// </summary>
    [SerializeField] private FloatRange _volumeSpeedRange = new FloatRange(0.5f, 1f);

    private int _contactCounter;


    private bool isRequiredState
    {
        get
        {
            VehicleState state = _vehicle.state;
            // Both crashed states count, so the sound works whether or not the vehicle is still
            // alive after the crash.
            return VehicleState.Crashed == state || VehicleState.Crashed_Alive == state;
        }
    }


    private void Update()
    {
        bool hasContact = _contactCounter > 0;
        if (hasContact && isRequiredState)
        {
            // Maps horizontal speed from _volumeSpeedRange onto 0 to 1. With the default range a
            // speed of 0.75 gives volume 0.5.
            float volume = _vehicle.velocity.x.LerpClamp(_volumeSpeedRange, kVolumeRange);
            _audio.volume = volume;
        }
    }


    public void Init()
    {
        Subscribe();
    }

    public void Clear()
    {
        // Safe to call when the reporter reference is missing, because Unsubscribe checks it for
        // null.
        Unsubscribe();
    }


    private void Subscribe()
    {
        _reporter.onEnter += OnEnter;
        _reporter.onExit += OnExit;
    }

    private void Unsubscribe()
    {
        if (null != _reporter)
        {
            _reporter.onEnter -= OnEnter;
            _reporter.onExit -= OnExit;
        }
    }


    private void OnEnter(BaseSurface surface)
    {
        VehicleState state = _vehicle.state;
        bool isParticleEmittable = SurfaceHelper.IsParticleEmittable(surface);
        // Contacts are counted only while crashed, and the count is clamped at zero on exit.
        if (isRequiredState && isParticleEmittable)
        {
            _contactCounter++;
            // Playback starts only on the first counted contact, so later overlapping contacts do
            // not restart the clip.
            if (_contactCounter <= 1)
            {
                _audio.Play();
            }
        }
    }

    private void OnExit(BaseSurface surface)
    {
        VehicleState state = _vehicle.state;
        bool isParticleEmittable = SurfaceHelper.IsParticleEmittable(surface);
        // Exits are counted whatever the vehicle state, so the sound still stops after the vehicle
        // leaves the crashed state.
        if (_contactCounter > 0 && isParticleEmittable)
        {
            _contactCounter--;
            bool shouldBeStopped = _contactCounter <= 0;
            if (shouldBeStopped)
            {
                _contactCounter = 0;
                _audio.Stop();
            }
        }
    }
}
