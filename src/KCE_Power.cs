/*
 * Drives the generator's animator and the wheel audio in response to static events from the
 * pattern, the spoloh and the wheel animator states. A completed pattern turns the generator off.
 * When the spoloh reaches the generator, a coroutine waits until the animator's off state is
 * current and then turns it on. Wheel input from the world zone starts a move only while the on
 * state is current and no move is running. Entering the move state plays a press sound and then,
 * 0.4 seconds later, a random move clip on the same AudioSource. The tip is shown on every wheel
 * color change and put back to passive by TurnOff, End and Move.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

public class KCE_Power : MonoBehaviour
{
    /// <summary>
    /// Every state check reads layer 0 of the animator.
    /// </summary>
    private const int kGeneratorLayerIndex = 0;
    private static readonly int kTurnOnTriggerHash = Animator.StringToHash("IsTurningOn");
    private static readonly int kTurnOffTriggerHash = Animator.StringToHash("IsTurningOff");
    private static readonly int kMoveWheelTriggerHash = Animator.StringToHash("IsMoving");
    private static readonly int kEndTriggerHash = Animator.StringToHash("IsEnding");
    private static readonly int kGeneratorOffStateHash = Animator.StringToHash("kce_power_off");
    private static readonly int kGeneratorOnStateHash = Animator.StringToHash("kce_power_on");

    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private SingleSpriteRendererTip _tip;
    [SerializeField]
    private AudioSource _wheelAudioSource;
    [SerializeField]
    private AudioClip[] _wheelMoveClips;
    [SerializeField]
    private AudioClip _wheelPressClip;

    private void Awake()
    {
        Subscribe();
        InitTip();
        // The tip is enabled and then immediately set passive, so it stays hidden until the first
        // wheel color change.
        DisableTip();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        KCE_Pattern.onComplete += OnPatternComplete;
        KCE_Spoloh.reachedGenerator += Launch;
        KCE_WheelColorChange.wheelColorChanged += OnWheelColorChanged;
        KCE_WorldZone.wheelMoveInput += OnWheelMoveInput;
        KCE_WheelMove.wheelMoveStarted += OnWheelMoveStarted;
    }

    private void Unsubscribe()
    {
        KCE_Pattern.onComplete -= OnPatternComplete;
        KCE_Spoloh.reachedGenerator -= Launch;
        KCE_WheelColorChange.wheelColorChanged -= OnWheelColorChanged;
        KCE_WorldZone.wheelMoveInput -= OnWheelMoveInput;
        KCE_WheelMove.wheelMoveStarted -= OnWheelMoveStarted;
    }

    public void TurnOn()
    {
        _animator.SetTrigger(kTurnOnTriggerHash);
    }

    public void TurnOff()
    {
        DisableTip();
        _animator.SetTrigger(kTurnOffTriggerHash);
    }

    public void End()
    {
        DisableTip();
        _animator.SetTrigger(kEndTriggerHash);
    }

    public void Move()
    {
        DisableTip();
        _animator.SetTrigger(kMoveWheelTriggerHash);
    }

    private void PlayWheelSounds()
    {
        PlayWheelPressSound();
        PlayDelayedMoveSound();
    }

    private void OnWheelColorChanged(KCE_Color color)
    {
        _tip.SetActive();
    }

    private IEnumerator LaunchCoroutine()
    {
        // This polls once per frame. If reachedGenerator arrives while another state is current,
        // TurnOn is simply delayed until the off state is reached.
        while (!IsGeneratorOff())
        {
            yield return null;
        }

        TurnOn();
    }

    private bool IsGeneratorOn()
    {
        return _animator.GetCurrentAnimatorStateInfo(kGeneratorLayerIndex).shortNameHash == kGeneratorOnStateHash;
    }

    private bool IsGeneratorOff()
    {
        return _animator.GetCurrentAnimatorStateInfo(kGeneratorLayerIndex).shortNameHash == kGeneratorOffStateHash;
    }

    private void OnPatternComplete(KCE_Constellations.Constellation constellation)
    {
        TurnOff();
    }

    private void Launch()
    {
        StartCoroutine(LaunchCoroutine());
    }

    private void OnWheelMoveInput()
    {
        // Both conditions must hold: the on state must be current, and KCE_WheelMove.isMoving must
        // be false, so input during a running move is ignored.
        if (IsGeneratorOn() && !KCE_WheelMove.isMoving)
        {
            Move();
        }
    }

    private void OnWheelMoveStarted()
    {
        PlayWheelSounds();
    }

    private void InitTip()
    {
        _tip.Enable(true);
    }

    private void DisableTip()
    {
        _tip.SetPassive();
    }

    private void EnableTip()
    {
        _tip.SetActive();
    }

    private void PlayDelayedMoveSound()
    {
        // The move clip starts 0.4 seconds after the press clip.
        CoroutineUtility.Invoke(this, PlayMoveSound, 0.4f);
    }

    private void PlayMoveSound()
    {
        AudioSourceUtility.PlayRandom(_wheelAudioSource, _wheelMoveClips);
    }

    private void PlayWheelPressSound()
    {
        // The press and move sounds share this single AudioSource.
        _wheelAudioSource.clip = _wheelPressClip;
        _wheelAudioSource.Play();
    }
}
