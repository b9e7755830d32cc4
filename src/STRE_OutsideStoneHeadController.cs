/*
 * Drives the outside stone head's animator triggers and its two audio sources. Init stores a
 * callback that Anger invokes in the same call, right after it sets the anger trigger, asks the
 * speaker to shake the camera and starts the scream. Nothing here waits for the animation to
 * finish.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class STRE_OutsideStoneHeadController : MonoBehaviour
{
    [SerializeField] private STRE_OutsideStoneHeadSpeaker _speaker;
    [SerializeField] private Animator _animator;
    [SerializeField] private AudioSource _singAudioSource;
    [SerializeField] private AudioSource _screamAudioSource;

    private readonly int kSingTriggerHash = Animator.StringToHash("Sing");
    private readonly int kAngerTriggerHash = Animator.StringToHash("Anger");
    private readonly int kLookForwardTriggerHash = Animator.StringToHash("LookForward");

    private System.Action _onAngerComplete;

    public void Init(Action onAngerComplete)
    {
        _onAngerComplete = onAngerComplete;
    }

    public void SingSong(float transitionDuration)
    {
        _animator.SetTrigger(kSingTriggerHash);
        // The second half is found by subtraction, so the two parts always add up to
        // transitionDuration. For example, 3 gives 1.5 and 1.5.
        float fadeInDuration = transitionDuration * 0.5f;
        float fadeOutDuration = transitionDuration - fadeInDuration;
        _singAudioSource.Play();
        AudioSourceUtility.FadeOut(_singAudioSource, fadeOutDuration, fadeInDuration);
    }

    public void Anger()
    {
        _animator.SetTrigger(kAngerTriggerHash);
        _speaker.Anger();
        _screamAudioSource.Play();
        // The null-conditional call makes Init optional: without it, Anger still plays and simply
        // skips the callback.
        _onAngerComplete?.Invoke();
    }

    public void LookForward()
    {
        _animator.SetTrigger(kLookForwardTriggerHash);
    }
}
