/*
 * Plays a random creak clip from the list after each random delay drawn from kSoundDelayRange (5
 * to 10 seconds), for as long as the coroutine started in Awake keeps running.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

public class RME_Construction : MonoBehaviour
{
    private static readonly FloatRange kSoundDelayRange = new FloatRange(5f, 10f);

    [SerializeField] private AudioSource _audioSource;
    [SerializeField] private AudioClip[] _audioClips;

    private void Awake() => StartCoroutine(PlayCreakSound());

    private IEnumerator PlayCreakSound()
    {
        while (true)
        {
            var delay = kSoundDelayRange.Random();

            yield return new WaitForSeconds(delay);

            AudioSourceUtility.PlayRandom(_audioSource, _audioClips);
        }
    }
}
