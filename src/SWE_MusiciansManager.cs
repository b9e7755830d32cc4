/*
 * Forwards the bossanova intro start and outro finish events to every assigned musician in array
 * order, so each SWE_BaseMusician switches between its play and idle states along with the music.
 * Handlers are added in Awake and removed in OnDestroy.
 */
using UnityEngine;

public class SWE_MusiciansManager : MonoBehaviour
{
    [SerializeField]
    private SWE_BaseMusician[] _musicians = default(SWE_BaseMusician[]);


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
        SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaFinish;
        SWE_Bossanova.onBossanovaIntroStarted += OnBossanovaStart;
    }

    private void Unsubscribe()
    {
        SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaFinish;
        SWE_Bossanova.onBossanovaIntroStarted -= OnBossanovaStart;
    }

    private void OnBossanovaStart()
    {
        for(int i = 0; i < _musicians.Length; i++)
        {
            _musicians[i].OnBossanovaStart();
        }
    }

    private void OnBossanovaFinish(bool _)
    {
        for (int i = 0; i < _musicians.Length; i++)
        {
            _musicians[i].OnBossanovaFinish();
        }
    }
}
