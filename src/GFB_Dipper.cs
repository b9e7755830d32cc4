/*
 * Keeps a dipper's Up, Middle or Down state in step with its Animator. Lift, Lower and Drop only
 * set animator triggers and report whether the current state allowed them. The state changes
 * later, when the animation calls the AnimEvent handlers. Each change raises onStateChanged, and
 * reaching Up also unlocks a travel book photo. Animator move behaviours call OnMoveStart, which
 * cross-fades the lift and lower clips according to playback direction.
 */
using BitStrap;
using DALRITRO.Utilities;
using static DALRITRO.Utilities.UnityAutoSingleton;
using System;
using TravelBook;
using UnityEngine;

#pragma warning disable 649

public class GFB_Dipper : MonoBehaviour
{
    [Header("Main")]
    [SerializeField] private Animator _animator;
    [SerializeField] private GFB_BearBossMissDetector _missDetector;

    [Header("Audio")]
    [SerializeField] private AudioSource _dropAudio;
    [SerializeField] private AudioSource _liftAudio;
    [SerializeField] private AudioSource _lowerAudio;
    [SerializeField, Tooltip("Duration of the part of audio " +
        "without ending 'click' sound. Basically should match with " +
        "the duration of animation.")]
    private float _moveAudioSignigicantDuration = 5f;
    [SerializeField] private float _audioFadeInDuration = 0.05f;
    [SerializeField] private float _audioFadeOutDuration = 0.05f;

    /// <summary>
    /// Starts at Down, so Lower and Drop refuse until an animation event reports Middle or Up.
    /// </summary>
    private GFB_BearBossHelper.Dipper _state = GFB_BearBossHelper.Dipper.Down;
    private TravelBookManager _travelBookManager;

    /// <summary>
    /// Read from the scene in Start; both the lift and the lower clips fade in to this volume.
    /// </summary>
    private float _liftAudioVolume;

    private static readonly int kLiftDipperTriggerHash =
        Animator.StringToHash("LiftDipper");

    private static readonly int kDropDipperTriggerHash =
        Animator.StringToHash("DropDipper");

    private static readonly int kLowerDipperTriggerHash =
        Animator.StringToHash("LowerDipper");

    #region Properties

    public GFB_BearBossHelper.Dipper state
    {
        get
        {
            return _state;
        }
        // Setting the current value again raises nothing. The photo unlock needs Start to have
        // fetched the travel book manager before the first Up event.
        private set
        {
            if (value != _state)
            {
                _state = value;

                DelegateUtility.InvokeSafe(onStateChanged, _state);

                if (GFB_BearBossHelper.Dipper.Up == _state)
                    _travelBookManager.UnlockPhoto(ContentName.GF_Photo_Boss);
            }
        }
    }

    #endregion Properties

    // Events: -----------------------------------------------

    public event Action<GFB_BearBossHelper.Dipper> onStateChanged;

    // MonoBehaviour: ----------------------------------------

    private void Start()
    {
        _travelBookManager = TravelBookManager.I;
        InitVolumes();
        InitMoveStateMachineBehaviours();
    }

    // ---------------

    [Button]
    public bool Lift()
    {
        if (GFB_BearBossHelper.Dipper.Up != _state)
        {
            // A true result means only that the trigger was set; the state waits for the animation
            // event.
            _animator.SetTrigger(kLiftDipperTriggerHash);
            return true;
        }
        return false;
    }

    [Button]
    public bool Lower()
    {
        if (GFB_BearBossHelper.Dipper.Down != _state)
        {
            _animator.SetTrigger(kLowerDipperTriggerHash);
            return true;
        }
        return false;
    }

    [Button]
    public bool Drop()
    {
        // Allowed from Middle or Up, like Lower, and it also starts the miss detector.
        if (GFB_BearBossHelper.Dipper.Down != _state)
        {
            _animator.SetTrigger(kDropDipperTriggerHash);
            _missDetector.Run();
            return true;
        }
        return false;
    }

    // ---------------

    private void InitVolumes()
    {
        _liftAudioVolume = _liftAudio.volume;
    }

    // ---------------

    private void InitMoveStateMachineBehaviours()
    {
        // Each move behaviour reports the start of a move with the state's normalized time and
        // playback speed; no end callback is registered.
        var moveBehaviours = _animator.GetBehaviours<GFB_DipperMoveAnimatorBehaviour>();
        foreach (var behaviour in moveBehaviours)
            behaviour.Init(OnMoveStart, null);
    }

    private void OnMoveStart(float normalizedTime, float speed)
    {
        if (0f <= speed)
        {
            PlayLiftAudio();
        }
        else
        {
            PlayLowerAudio(normalizedTime, speed);
        }
    }

    private void OnMoveEnd(float speed) { }

    // --------------- Audio

    private void PlayLiftAudio()
    {
        // Starts with no fade when nothing else is playing. If the lower clip is still sounding,
        // it fades out and the lift clip fades in briefly, so the two overlap instead of cutting.
        var audioFadeInDuration = 0f;
        if (_lowerAudio.isPlaying)
        {
            AudioSourceUtility.FadeOut(_lowerAudio, _audioFadeOutDuration);
            audioFadeInDuration = _audioFadeInDuration;
        }
        AudioSourceUtility.FadeIn(_liftAudio, audioFadeInDuration, _liftAudioVolume);
    }

    private void PlayLowerAudio(float normalizedTime, float speed)
    {
        // Speed value here is just for clarity. Basically if we are here we already have speed that is less than zero.
        if (speed < 0f)
        {
            // Offset into the lower clip, in seconds. With speed -2, normalizedTime 0.5 and the
            // default 5 s: 1 + 1/-2 = 0.5, times 0.5 is 0.25, and 1 - 0.25 leaves 0.75 of 5, so
            // 3.75 s. At speed -1 the offset is the full 5 s at any time.
            var audioOffset = Mathf.Clamp01(1f - Mathf.Clamp01(1f + 1f / speed) * normalizedTime) * _moveAudioSignigicantDuration;

            var audioFadeInDuration = 0f;
            if (_liftAudio.isPlaying)
            {
                AudioSourceUtility.FadeOut(_liftAudio, _audioFadeOutDuration);
                audioFadeInDuration = _audioFadeInDuration;
            }
            AudioSourceUtility.FadeIn(_lowerAudio, audioFadeInDuration, _liftAudioVolume, 0f, audioOffset);
        }
    }

    #region Animation events

    private void AnimEvent_DipperHit()
    {
        // Played from an animation event, so the sound follows the animation's timing rather than
        // the Drop call.
        _dropAudio.Play();
    }

    private void AnimEvent_DipperUp()
    {
        // These handlers are called by name from animation events and are the only writers of
        // state.
        state = GFB_BearBossHelper.Dipper.Up;
    }

    private void AnimEvent_DipperDown()
    {
        state = GFB_BearBossHelper.Dipper.Down;
    }

    private void AnimEvent_DipperMiddle()
    {
        state = GFB_BearBossHelper.Dipper.Middle;
    }

    #endregion Animation events
}
