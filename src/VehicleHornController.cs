/*
 * Plays the vehicle horn and, optionally, an expanding ring effect. Horn needs Init to have
 * supplied an audio preset. It plays only when horn use is allowed and its cooldown has expired.
 * The pitch is randomised from the preset and the ring burst is attempted, and the ring has its
 * own longer cooldown so a burst is never restarted mid-play.
 */
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using UnityEngine;

public class VehicleHornController : MonoBehaviour
{
    [Header("Audio")]

    [SerializeField] private AudioSource _audio = default;


    [Header("Horn rings")]

    [SerializeField] private Transform _vehicleCanvasTransform = default;

    [SerializeField] private ExpandableRing _ring = default;

    [SerializeField] private Vector2 _ringStartSize = new Vector2(5f, 5f);

    [SerializeField] private Vector2 _ringEndSize = new Vector2(45.5f, 45.5f);

    [SerializeField] private float _ringDuration = 3f;

    [SerializeField] private float _ringInterval = 0.2f;


    private VehicleAudioPreset _preset;

    /// <summary>
    /// Starts true, so the horn works until something turns it off.
    /// </summary>
    private bool _isAllowed = true;

    /// <summary>
    /// Starts false; rings appear only after this is turned on.
    /// </summary>
    private bool _hasRings;

    private CooldownTimer _audioCooldown = new CooldownTimer();

    private CooldownTimer _ringCooldown = new CooldownTimer();


    public bool isAllowed
    {
        get => _isAllowed;
        set => _isAllowed = value;
    }

    public bool hasRings
    {
        get => _hasRings;
        set => _hasRings = value;
    }


    public void Init(VehicleAudioPreset preset)
    {
        _preset = preset;
    }


    public void Horn()
    {
        bool isReadyToPlay = _isAllowed && _audioCooldown.isReady;
        if (isReadyToPlay)
        {
            // Throws if Init was not called first, because _preset is still null.
            _audio.pitch = _preset.hornPitch.Random();
            _audio.Play();

            _audioCooldown.Run(_preset.hornCooldownDelay);

            // Rings are tried only on a horn that actually plays, so the ring cooldown can never
            // run ahead of the audio cooldown.
            EmitRings();
        }
    }


    private void EmitRings()
    {
        if (_hasRings && _ringCooldown.isReady)
        {
            // Covers the last ring's full expansion after its staggered start. With the defaults
            // and 3 rings, this gives 3 + 3 * 0.2 = 3.6 seconds.
            float ringsDuration = _ringDuration + _ring.count * _ringInterval;
            _ringCooldown.Run(ringsDuration);

            _ring.ExpandWithFadeInFadeOut(_ringStartSize, _ringEndSize, _ringDuration, _ringInterval);
        }
    }
}
