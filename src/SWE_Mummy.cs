/*
 * Controls an optional seated mummy: on Start it reads from SWE_Manager whether the mummy is
 * present and hides itself if not. When present, it turns toward or back from the scene through
 * Animator triggers and applauds when the bossanova outro finishes.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_Mummy : MonoBehaviour
{
    private static readonly int kApplauseStateHash = Animator.StringToHash("mummy_sit_applause");
    private static readonly int kSitTurnTriggerHash = Animator.StringToHash("IsTurning");
    private static readonly int kSitTurnBackTriggerHash = Animator.StringToHash("IsTurningBack");

    [SerializeField]
    private Animator _animator = default(Animator);


    /// <summary>
    /// Guards every animation call, so an absent mummy never sets triggers or plays applause.
    /// </summary>
    private bool _isPresent;


    /// <summary>
    /// OnEnable has already subscribed by now, so deactivating an absent mummy runs OnDisable and
    /// removes that handler.
    /// </summary>
    private void Start()
    {
        DeterminePresence();
    }

    private void OnEnable()
    {
        Subscribe();
    }

    private void OnDisable()
    {
        Unsubscribe();
    }

    private void DeterminePresence()
    {
        _isPresent = SWE_Manager.I.isMummyPresent;
        gameObject.SetActive(_isPresent);
    }

    private void Subscribe()
    {
        SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaFinished;
    }

    private void Unsubscribe()
    {
        SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaFinished;
    }
    
    public void LookAtChu()
    {
        if (_isPresent)
        {
            _animator.SetTrigger(kSitTurnTriggerHash);
        }
    }

    public void LookAtMusicScene()
    {
        if (_isPresent)
        {
            _animator.SetTrigger(kSitTurnBackTriggerHash);
        }
    }

    private void OnBossanovaFinished(bool _)
    {
        Applause();
    }

    private void Applause()
    {
        if (_isPresent)
        {
            _animator.Play(kApplauseStateHash);
        }
    }
}
