/*
 * Plays the figure's sounds. Step and sit sounds follow the static animation events, and the flame
 * sound fades when the bossanova intro starts. The public methods let other code play the flame,
 * transformation, sit and fly sounds, as SWE_Spoloh.Appear does for flying.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_SpolohSoundsPlayer : MonoBehaviour
{
    /// <summary>
    /// Each step event sets its pitch from this range through FloatRange.Random.
    /// </summary>
    [SerializeField] private FloatRange _pitchRange = new FloatRange(0.8f, 1.2f);

    [Header("Steps")]
    [SerializeField] private AudioSource _spolohStepSource = default(AudioSource);
    [SerializeField] private RandomAudioClipContainer _spolohStepsContainer = default(RandomAudioClipContainer);

    [Header("Flame")]
    [SerializeField] private AudioSource _spolohFlameSource = default(AudioSource);

    [Header("Particles")]
    [SerializeField] private AudioSource _spolohParticlesSource = default(AudioSource);

    [Header("Transformation")]
    [SerializeField] private AudioSource _transformationSource = default(AudioSource);

    [Header("Sit")]
    [SerializeField] private AudioSource _sitSource = default(AudioSource);


    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        SWE_SpolohAnimationEventHandler.spolohStep += OnSpolohStepEvent;
        SWE_SpolohAnimationEventHandler.spolohSit += PlaySitSound;
        SWE_Bossanova.onBossanovaIntroStarted += OnBossanovaStart;
    }

    private void Unsubscribe()
    {
        SWE_SpolohAnimationEventHandler.spolohStep -= OnSpolohStepEvent;
        SWE_SpolohAnimationEventHandler.spolohSit -= PlaySitSound;
        SWE_Bossanova.onBossanovaIntroStarted -= OnBossanovaStart;
    }

    private void OnBossanovaStart()
    {
        FadeFlameSound();
    }

    private void OnSpolohStepEvent()
    {
        // Clip and pitch are set before playing, so each step event can sound different.
        _spolohStepSource.clip = _spolohStepsContainer.randomClip;
        _spolohStepSource.pitch = _pitchRange.Random();
        _spolohStepSource.PlayIfHasClip();
    }

    private void FadeFlameSound()
    {
        // The flame is faded out over 5 seconds rather than stopped when the music starts.
        _spolohFlameSource.FadeOut(duration: 5f);
    }

    public void PlayFlameSound()
    {
        _spolohFlameSource.PlayIfHasClip();
    }

    public void PlayTransformationSound()
    {
        _transformationSource.PlayIfHasClip();
    }

    public void PlaySitSound()
    {
        _sitSource.PlayIfHasClip();
    }

    public void PlayFlySound()
    {
        _spolohParticlesSource.PlayIfHasClip();
    }
}
