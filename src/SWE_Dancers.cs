/*
 * Makes a group of dancer Animators loop between two dances while the bossanova plays, and sends
 * them all to idle when its outro finishes. The intro event starts a coroutine whose handle is
 * kept so the outro handler can stop it before setting the Idle trigger.
 */
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

public class SWE_Dancers : MonoBehaviour
{
    private static readonly int kDanceOneTriggerHash = Animator.StringToHash("DanceOne");
    private static readonly int kDanceTwoTriggerHash = Animator.StringToHash("DanceTwo");
    private static readonly int kIdleTriggerHash = Animator.StringToHash("Idle");


    /// <summary>
    /// Bounds in seconds for each dance; Random.Range with floats can return either bound, so one
    /// DanceOne plus DanceTwo cycle takes 10 to 20 seconds.
    /// </summary>
    private const float kMinDanceTime = 5f;
    private const float kMaxDanceTime = 10f;


    [SerializeField]
    private Animator[] _dancers = default(Animator[]);


    private Coroutine _danceCoroutine;


    private void Awake()
    {
        SWE_Bossanova.onBossanovaIntroStarted += OnBossanovaStarted;
        SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaFinished;
    }

    private void OnDestroy()
    {
        SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaFinished;
        SWE_Bossanova.onBossanovaIntroStarted -= OnBossanovaStarted;
    }

    private void PlayDance(int danceTriggerHash)
    {
        for (int i = 0; i < _dancers.Length; i++)
        {
            _dancers[i].SetTrigger(danceTriggerHash);
        }
    }

    private void OnBossanovaStarted()
    {
        _danceCoroutine = StartCoroutine(DanceCoroutine());
    }

    private void OnBossanovaFinished(bool _)
    {
        Idle();
    }

    private IEnumerator DanceCoroutine()
    {
        while (true)
        {
            PlayDance(kDanceOneTriggerHash);
            float firstWaitTime = Random.Range(kMinDanceTime, kMaxDanceTime);
            yield return new WaitForSeconds(firstWaitTime);
            PlayDance(kDanceTwoTriggerHash);
            float secondWaitTime = Random.Range(kMinDanceTime, kMaxDanceTime);
            yield return new WaitForSeconds(secondWaitTime);
        }
    }

    private void Idle()
    {
        // Stopping the loop first keeps it from setting a dance trigger after Idle.
        CoroutineUtility.StopCoroutineSafe(this, ref _danceCoroutine);
        for (int i = 0; i < _dancers.Length; i++)
        {
            _dancers[i].SetTrigger(kIdleTriggerHash);
        }
    }
}
