/*
 * Stages a figure that flies in as particles and becomes a man. Appear tweens the particles to the
 * pattern centre, then marks the arrival await ready and loops them around the child points of
 * _infinityPattern. PrepareTransformation stops that loop and sends them up, then down, where
 * Transformation shows the man and plays the transformation and flame audio. The man's Animator
 * gets an SWE_SpolohAnimationEventHandler whose transformation event marks the second await ready.
 * Walking to the chair, sitting and applauding at the outro finish are separate calls on the same
 * Animator.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class SWE_Spoloh : MonoBehaviour
{
    private static readonly int kWalkStateHash = Animator.StringToHash("spoloh_walk");
    private static readonly int kIdleStateHash = Animator.StringToHash("spoloh_idle");
    private static readonly int kSitStateHash = Animator.StringToHash("spoloh_sit");
    private static readonly int kApplauseStateHash = Animator.StringToHash("spoloh_sit_applause");

    [Header("References")]
    [SerializeField] private Animator _spolohManAnimator = default(Animator);
    [SerializeField] private SWE_SpolohSoundsPlayer _soundsPlayer = default(SWE_SpolohSoundsPlayer);
    [Header("DialogueAwaits")]
    [SerializeField] private PhraseAwaitTrigger _arriveAwait = default(PhraseAwaitTrigger);
    [SerializeField] private PhraseAwaitTrigger _transformationAwait = default(PhraseAwaitTrigger);
    [Header("Man")]
    [SerializeField] private Transform _spolohMan = default(Transform);
    [SerializeField] private Transform _spolohChairSitPoint = default(Transform);
    [SerializeField] private float _spolohManSpeed = 0.2f;

    [Header("Particles")]
    [SerializeField] private Transform _spolohParticles = default(Transform);
    [SerializeField] private Transform _spolohAppearPoint = default(Transform);

    [SerializeField] private float _particlesSpeed = 1f;

    [Header("InfinityPattern")]
    [SerializeField] private Transform _infinityPattern = default(Transform);
    [SerializeField] private float _patternWidth = 0f;

    [SerializeField] private float _patternSpeed = 0.1f;

    [Header("Transformation")]
    [SerializeField] private Transform _downTransformationPoint = default(Transform);
    [SerializeField] private Transform _upTransformationPoint = default(Transform);

    [SerializeField] private float _transformationSpeed = 2f;

    [Header("Audio")]
    [SerializeField] private AudioSource _transformationAudio = default(AudioSource);
    [SerializeField] private AudioSource _flameAudio = default(AudioSource);


    private Coroutine _patternCoroutine;


    private void Awake()
    {
        Subscribe();
        // The handler is added so that Animator events on the man's object reach a component with
        // the matching method names; its static events are the ones Subscribe listens to.
        AddComponents();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }

    private void Subscribe()
    {
        SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaOutroFinished;
        SWE_SpolohAnimationEventHandler.spolohTransformed += OnSpolohTransformed;
    }

    private void Unsubscribe()
    {
        SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaOutroFinished;
        SWE_SpolohAnimationEventHandler.spolohTransformed -= OnSpolohTransformed;
    }

    private void AddComponents()
    {
        _spolohManAnimator.gameObject.AddComponent<SWE_SpolohAnimationEventHandler>();
    }

    /// <summary>
    /// Order of calls: Appear, and the flight to the pattern that it starts, come before
    /// PrepareTransformation, which stops the stored pattern coroutine.
    /// </summary>
    public void Appear()
    {
        _spolohParticles.gameObject.SetActive(true);
        _spolohParticles.localPosition = _spolohAppearPoint.localPosition;
        _soundsPlayer.PlayFlySound();
        MoveToPatternZone();
    }

    private void OnBossanovaOutroFinished(bool _)
    {
        _spolohManAnimator.Play(kApplauseStateHash);
    }

    public void PrepareTransformation()
    {
        StopCoroutine(_patternCoroutine);
        MoveToUpPoint();
    }

    public void MoveToChair()
    {
        // Duration is distance over speed, which gives a constant pace: a 1-unit gap at 0.2 units
        // per second takes 5 seconds. Only X is tweened, and the walk state gives way to idle when
        // the tween ends.
        float time = Vector3.Distance(_spolohChairSitPoint.position, _spolohMan.position) / _spolohManSpeed;
        _spolohManAnimator.Play(kWalkStateHash);
        _spolohMan.DOMoveX(_spolohChairSitPoint.position.x, time).SetEase(Ease.Linear).OnComplete(() => _spolohManAnimator.Play(kIdleStateHash));
    }

    public void SitOnChair()
    {
        _spolohManAnimator.Play(kSitStateHash);
    }

    private void Transformation()
    {
        _spolohMan.gameObject.SetActive(true);
        _spolohParticles.gameObject.SetActive(false);
        _transformationAudio.Play();
        _flameAudio.Play();
    }

    private void CaptureComponents()
    {
        _spolohManAnimator = _spolohMan.GetComponent<Animator>();
    }

    private void FlyInfinityPattern()
    {
        _arriveAwait.MarkAsReady();
        // The handle is kept so PrepareTransformation can end this endless loop.
        _patternCoroutine = StartCoroutine(FlyPatternCoroutine());
    }

    private IEnumerator FlyPatternCoroutine()
    {
        int patternsCount = _infinityPattern.childCount;
        var positions = new Vector3[patternsCount];

        int positionID = 0;
        for (int i = 0; i < patternsCount; i++)
        {
            // Child local positions scaled by _patternWidth become offsets from the pattern's
            // world position; a child at (1,0,0) with width 2 lands 2 units along world X.
            Vector3 offset = _infinityPattern.GetChild(i).localPosition * _patternWidth;
            positions[i] = _infinityPattern.position + offset;
        }

        while (true)
        {
            // Advancing before reading makes the first target index 1 when there are several
            // points, and the modulo wraps back to 0 after the last one.
            positionID = (positionID + 1) % positions.Length;
            var position = positions[positionID];

            // Each leg's time is its length over _patternSpeed, which keeps the speed constant;
            // the coroutine waits for that tween before it picks the next point.
            float time = (position - _spolohParticles.position).magnitude / _patternSpeed;
            var tween = _spolohParticles.DOMove(position, time).SetEase(Ease.Linear);
            yield return tween.WaitForCompletion();
        }
    }

    private void MoveToUpPoint()
    {
        MoveParticlesToPos(_upTransformationPoint.position, _transformationSpeed, MoveToDownPoint);
    }

    private void MoveToDownPoint()
    {
        MoveParticlesToPos(_downTransformationPoint.position, _transformationSpeed, Transformation);
    }

    private void MoveToPatternZone() => MoveParticlesToPos(_infinityPattern.position, _particlesSpeed, FlyInfinityPattern);

    /// <summary>
    /// Shared constant-speed move for the particles: the duration is distance over speed, and
    /// onComplete chains the next step of the flight.
    /// </summary>
    private void MoveParticlesToPos(Vector3 targetPos, float speed, TweenCallback onComplete)
    {
        float time = Vector3.Distance(targetPos, _spolohParticles.position) / speed;
        _spolohParticles.DOMove(targetPos, time).SetEase(Ease.Linear).OnComplete(onComplete);
    }

    private void OnSpolohTransformed()
    {
        _transformationAwait.MarkAsReady();
    }
}
