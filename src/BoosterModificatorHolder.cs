/*
 * Plays the booster's looping sound and toggles its "Use" animator bool. Use fades the audio in
 * from silence and starts playback. Unuse fades it out and stops the source when that fade
 * finishes. Both kill the previous fade first, so each call leaves one fade running.
 */
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

public class BoosterModificatorHolder : BaseModificatorHolder
{
    #region Fields

    private static readonly int kUseBoolHash = Animator.StringToHash("Use");

    private const float kAudioFadeInDuration = 0.1f;
    private const float kAudioFadeOutDuration = 0.1f;

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private AudioSource _usageAudio;

    private Tween _audioTween;

    #endregion Fields

    #region Properties

    public override ModificatorHolder type
    {
        get { return ModificatorHolder.Booster; }
    }

    #endregion Properties

    #region Methods

    public void Use()
    {
        StartAudio();
        _animator.SetBool(kUseBoolHash, true);
    }

    public void Unuse()
    {
        StopAudio();
        _animator.SetBool(kUseBoolHash, false);
    }

    private void StartAudio()
    {
        // Kills a pending fade-out, so its OnComplete Stop cannot cut off the sound restarted
        // below.
        _audioTween.KillSafe();

        // Volume is reset to zero so each start fades in from silence, even if a fade-out was
        // stopped part way.
        _usageAudio.volume = 0.0f;
        _audioTween = _usageAudio.DOFade(1.0f, kAudioFadeInDuration);

        _usageAudio.Play();
    }

    private void StopAudio()
    {
        _audioTween.KillSafe();

        _audioTween = _usageAudio.DOFade(0.0f, kAudioFadeOutDuration)
            .OnComplete(_usageAudio.Stop);
    }


    #endregion Methods
}
