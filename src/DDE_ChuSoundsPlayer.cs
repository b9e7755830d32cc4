/*
 * Plays the character's fall, shake-off and chair sounds through one AudioSource. Each call swaps
 * the clip and restarts playback, so a new sound cuts off the one playing.
 */
using UnityEngine;

public class DDE_ChuSoundsPlayer : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audioSource;

    [Header("AudioClips")]
    [SerializeField]
    private AudioClip _fall;
    [SerializeField]
    private AudioClip _shakeOff;
    [SerializeField]
    private AudioClip _chair;

    #region public methods
    public void PlayFallingSound()
    {
        _audioSource.clip = _fall;
        _audioSource.Play();
    }

    public void PlayShakeOffSound()
    {
        _audioSource.clip = _shakeOff;
        _audioSource.Play();
    }

    public void PlayChairSound()
    {
        _audioSource.clip = _chair;
        _audioSource.Play();
    }
    #endregion
}
