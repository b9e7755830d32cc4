/*
 * Moves the spoloh between its fly zones and the power generator using DOTween, and announces when
 * it arrives at the generator. On Awake it jumps to the appear point, tweens into the appear zone
 * and circles there. When that zone finishes, it raises SpolohFlewAway and settles into looping in
 * the waiting zone. Dialogue events bound through KCE_Manager send it to the generator, and
 * reachedGenerator fires when that tween ends. A Snake or Whale completion, or any wire cut, sends
 * it back to the waiting zone.
 */
using System;
using System.Runtime.CompilerServices;
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

public partial class KCE_Spoloh : MonoBehaviour
{
    [HeaderAttribute("Audio")]
    [SerializeField]
    private AudioSource _audioSource;

    [HeaderAttribute("References")]
    [SerializeField]
    private Transform _spolohTransform;
    [SerializeField]
    private Transform _navigator;

    [HeaderAttribute("Speed")]
    [SerializeField]
    private float _speed;

    [HeaderAttribute("FlyZones")]
    [SerializeField]
    private KCE_SpolohFlyZone _appearFlyZone;
    [SerializeField]
    private KCE_SpolohFlyZone _waitFlyZone;

    [HeaderAttribute("Points")]
    [SerializeField]
    private Transform _generatorPoint;
    [SerializeField]
    private Transform _appearPoint;

    private Tween _moveTween;
    /// <summary>
    /// Flights to and from the generator pick one of these eases at random. The appear-zone and
    /// waiting-zone entries use Linear.
    /// </summary>
    private Ease[] _eases = new Ease[] { Ease.OutCirc, Ease.InOutCirc, Ease.OutInSine };

    public static event Action reachedGenerator;

    private void Awake()
    {
        Subscribe();
        Appear();
        PlayParticlesSound();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Start()
    {
        BindConversationEvents();
    }

    private void Subscribe()
    {
        KCE_Pattern.onComplete += OnPatternComplete;
        KCE_WireCut.onWireCut += OnWireCut;
    }

    private void Unsubscribe()
    {
        KCE_Pattern.onComplete -= OnPatternComplete;
        KCE_WireCut.onWireCut -= OnWireCut;
    }

    private void BindConversationEvents()
    {
        UnitySemiSingleton<KCE_Manager>.I.BindDialogueEvent(KCE_DialogueEventName.SkipRoundResultPhrase, FlyInPowerGenerator);
        UnitySemiSingleton<KCE_Manager>.I.BindDialogueEvent(KCE_DialogueEventName.SkipStartGamePhrase, OnSkipStartGamePhrase);
    }

    private void Appear()
    {
        SetAppearPos();
        _moveTween = MoveToPos(_appearFlyZone.transform.position, FlyInAppearZone, Ease.Linear);
    }

    private void PlayParticlesSound()
    {
        _audioSource.Play();
    }

    private void OnWireCut(int obj)
    {
        FlyOutOfPowerGenerator();
    }

    private void OnPatternComplete(KCE_Constellations.Constellation consellation)
    {
        if (consellation == KCE_Constellations.Constellation.Snake ||
            consellation == KCE_Constellations.Constellation.Whale)
        {
            FlyOutOfPowerGenerator();
        }
    }

    private void SetAppearPos()
    {
        Vector3 appearPosition = _appearPoint.position;
        // Only x and y are taken from the appear point; the transform keeps its own z.
        _spolohTransform.ReplaceXY(appearPosition.x, appearPosition.y);
    }

    private void FlyInAppearZone()
    {
        _appearFlyZone.FlyInZone(_spolohTransform, _speed, AppearFlyCallback);
    }

    private void FlyInWaitingZone()
    {
        _waitFlyZone.FlyInZone(_spolohTransform, _speed);
    }

    private void AppearFlyCallback()
    {
        UnitySemiSingleton<KCE_Manager>.I.RaiseSceneLineEvent(KCE_SceneLineEvent.SpolohFlewAway);
        _moveTween = MoveToPos(_waitFlyZone.transform.position, FlyInWaitingZone, Ease.Linear);
    }

    private void FlyInPowerGenerator()
    {
        // The waiting-zone loop is stopped first. Otherwise its chained tweens would keep driving
        // the same transform during the flight to the generator.
        _waitFlyZone.Stop();

        _moveTween = MoveToPos(_generatorPoint.transform.position, ReachedGeneratorCalback, _eases.Random());
    }

    private void FlyOutOfPowerGenerator()
    {
        _moveTween = MoveToPos(_waitFlyZone.transform.position, FlyInWaitingZone, _eases.Random());
    }

    private void SlowDownNavigator()
    {
        // Each call halves the stored speed, so two skips leave a quarter of the original value.
        _speed *= 0.5f;
    }

    private void OnSkipStartGamePhrase()
    {
        SlowDownNavigator();
        FlyInPowerGenerator();
    }

    private void ReachedGeneratorCalback()
    {
        // KCE_Power listens to this event to start turning the generator on.
        DelegateUtility.InvokeSafe(reachedGenerator);
    }
}
