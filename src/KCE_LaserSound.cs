/*
 * Controls the laser hum. Enable plays the source and tweens the pitch to 1 over one second.
 * Disable tweens the pitch to 0 and stops the source when that tween completes. While no tween is
 * playing, rotation input raises the pitch by 0.01 per call up to 2, and idle frames lower it by
 * 0.05 per call down to 1. DisableInstantly stops the source and zeroes the pitch without touching
 * the tween.
 */
using DG.Tweening;
using UnityEngine;

public class KCE_LaserSound : MonoBehaviour
{
    // - FIELDS - - - - - - - - - - - - - -

    // Const

    private const float kDisabledPitch = 0f;
    private const float kEnabledPitch = 1f;

    private const float kPitchDuration = 1f;

    private const float kPitchMax = 2f;
    private const float kPitchIncreaseDelta = 0.01f;
    private const float kPitchDecreaseDelta = 0.05f;

    // Serialized

    [SerializeField] private AudioSource _audioSource = null;

    // Private

    private Tween _soundTween = null;


    // - METHODS - - - - - - - - - - - - - - - - -

    public void Enable()
    {
        _audioSource.Play();

        SwitchSoundStateTween(true);
    }

    public void Disable()
    {
        SwitchSoundStateTween(false);
        // The Stop callback is attached to the tween that SwitchSoundStateTween has just created.
        _soundTween.OnComplete(_audioSource.Stop);
    }

    public void IncreasePitch()
    {
        // Manual pitch changes wait until the enable or disable tween ends, so the two never fight
        // over the pitch.
        if (_soundTween.IsPlaying())
        {
            return;
        }

        // For example, called every frame from 1.0, the pitch reaches 2.0 after 100 frames, and
        // DecreasePitch brings it back in 20.
        var nextPitch = Mathf.Min(_audioSource.pitch + kPitchIncreaseDelta, kPitchMax);
        _audioSource.pitch = nextPitch;
    }

    public void DecreasePitch()
    {
        if (_soundTween.IsPlaying())
        {
            return;
        }

        var nextPitch = Mathf.Max(_audioSource.pitch - kPitchDecreaseDelta, kEnabledPitch);
        _audioSource.pitch = nextPitch;
    }


    // > Tweens - - - - -

    // Sound State
    private void SwitchSoundStateTween(bool isActive)
    {
        var nextPitch = isActive ? kEnabledPitch : kDisabledPitch;

        // Killing the earlier tween leaves a single pitch tween in charge. A killed disable tween
        // does not run its Stop callback.
        _soundTween?.Kill();

        _soundTween = _audioSource.DOPitch(nextPitch, kPitchDuration);
    }

    // > Enabling - - - - -

    // Disabled instantly

    public void DisableInstantly()
    {
        _audioSource.Stop();
        _audioSource.pitch = kDisabledPitch;
    }
}
