/*
 * Toggles the animator's IsPlaying bool: true when the song's intro-started event fires, false
 * when its outro-finished event fires, with subscriptions held from Awake to OnDestroy.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SWE_MusicScene : MonoBehaviour
{
    /// <summary>
    /// Parameter hash computed once per instance, so SetBool avoids a string lookup.
    /// </summary>
    private readonly int kPlayBoolHash = Animator.StringToHash("IsPlaying");
    
    [SerializeField]
    private Animator _animator;

    private void Awake()
    {
        SWE_Bossanova.onBossanovaOutroFinished += OnBossanovaFinish;
        SWE_Bossanova.onBossanovaIntroStarted += OnBossanovaStart;
    }

    private void OnDestroy()
    {
        SWE_Bossanova.onBossanovaOutroFinished -= OnBossanovaFinish;
        SWE_Bossanova.onBossanovaIntroStarted -= OnBossanovaStart;
    }

    private void OnBossanovaStart()
    {
        _animator.SetBool(kPlayBoolHash, true);
    }

    private void OnBossanovaFinish(bool isPerfectShow)
    {
        _animator.SetBool(kPlayBoolHash, false);
    }
}
