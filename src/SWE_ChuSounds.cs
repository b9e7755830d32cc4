/*
 * Plays the chair-sit clip on the assigned source; the BitStrap Button attribute exposes it as an
 * inspector button.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_ChuSounds : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audioSource;
    
    [SerializeField]
    private AudioClip _chairSitClip;

    [BitStrap.Button]
    public void PlayChairSound()
    {
        _audioSource.clip = _chairSitClip;
        _audioSource.PlayIfHasClip();
    }
}
