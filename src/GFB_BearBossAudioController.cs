/*
 * Controls the boss's sound by driving the mixer's MasterVolume parameter. Init sets it straight
 * to silence, and FadeIn or FadeOut tweens it to full or silent over their durations through the
 * shared _volumeTween.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.Audio;

public class GFB_BearBossAudioController : MonoBehaviour
{
    private const string kMasterVolumeParam = "MasterVolume";
    private const float kMaxVolume = 1f;
    private const float kMinVolume = 0f;

    [SerializeField] private AudioMixer _mixer;

    [SerializeField] private float _fadeInDuration = 0.25f;
    [SerializeField] private float _fadeOutDuration = 0.25f;

    private Tween _volumeTween;

    public void Init()
    {
        InitVolume(kMinVolume);
    }

    public void FadeIn()
    {
        AudioMixerUtility.FadeVolume(_mixer, kMasterVolumeParam, ref _volumeTween, kMaxVolume, _fadeInDuration);
    }

    public void FadeOut()
    {
        AudioMixerUtility.FadeVolume(_mixer, kMasterVolumeParam, ref _volumeTween, kMinVolume, _fadeOutDuration);
    }

    private void InitVolume(float linearVolume)
    {
        // The running tween is killed first so it cannot overwrite this value; the linear volume
        // is then converted to decibels for the mixer.
        TweenUtility.KillSafe(_volumeTween);

        var value = AudioUtility.VolumeLinearToDecibel(linearVolume);
        _mixer.SetFloat(kMasterVolumeParam, value);
    }
}
