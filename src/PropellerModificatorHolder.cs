/*
 * Propeller holder whose Use and Unuse only toggle the animator's Use flag. The sound follows the
 * animation: it fades in on the mounted event, and on the dismounted event it fades out and then
 * stops.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class PropellerModificatorHolder : BaseModificatorHolder
{
    private const float kAudioFadeInDuration = 0.1f;
    private const float kAudioFadeOutDuration = 0.1f;

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private AudioSource _usageAudio;
    private Tween _audioTween;

    public override ModificatorHolder type => ModificatorHolder.Propeller;

    public void Use()
    {
        _animator.SetBool(kUseBoolHash, true);
    }

    public void Unuse()
    {
        _animator.SetBool(kUseBoolHash, false);
    }

    private void StartAudio()
    {
        // Killing any running fade first stops a pending fade-out from stopping audio that was
        // just restarted.
        TweenUtility.KillSafe( _audioTween);
        // Starting at zero volume makes the 0.1 s fade-in begin from silence.
        _usageAudio.volume = 0f;
        _audioTween = _usageAudio.DOFade( 1f, kAudioFadeInDuration);
        _usageAudio.Play();
    }

    private void StopAudio()
    {
        TweenUtility.KillSafe( _audioTween);
        _audioTween = _usageAudio.DOFade(0f, kAudioFadeOutDuration)
            .OnComplete(_usageAudio.Stop);

    }

    private void AnimEvent_Mounted()
    {
        StartAudio();
    }

    private void AnimEvent_Dismounted()
    {
        StopAudio();
    }
}
