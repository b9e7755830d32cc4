/*
 * Plays seagull sounds at random intervals. Talk optionally fades the source in and starts an
 * endless loop that waits a random delay from _delay (10 to 20 seconds by default) and then plays
 * a clip. StopTalk optionally fades the source out and stops that loop.
 */
using System.Collections;
using DALRITRO.Utilities;
using UnityEngine;

public class OutroSeagullsTalkController : MonoBehaviour {
    [SerializeField]
    private FloatRange _delay = new FloatRange(10f, 20f);

    [SerializeField] 
    private BaseAudioClipPlayer _player;

    [SerializeField]
    private AudioSource _source;

    private Coroutine _talkCoroutine;

    public void Talk(float fadeInDuration = 0f)
    {
        if (fadeInDuration > 0f)
        {
            AudioSourceUtility.FadeInToSourceVolume(_source, fadeInDuration);
        }

        _talkCoroutine = StartCoroutine(TalkCoroutine());
    }

    public void StopTalk(float fadeOutDuration = 0f)
    {
        if (fadeOutDuration > 0f)
        {
            AudioSourceUtility.FadeOut(_source, fadeOutDuration);
        }

        CoroutineUtility.StopCoroutineSafe(this, ref _talkCoroutine);
    }

    private IEnumerator TalkCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(_delay.Random());
            _player.Play();
        }
    }
}
