/*
 * Plays an audio source on every kick, first moving it to the kicker's last kick position when
 * _considerPosition is set.
 */
using UnityEngine;

public class KickableAudioPlayer : MonoBehaviour, IKickObserver
{
    [SerializeField]
    private bool             _considerPosition;

    [SerializeField]
    private AudioSource      _source;

    public void Init()
    {
    }

    public void OnKick(IKicker kicker)
    {
        if(_considerPosition)
        {
            _source.transform.position   = kicker.lastKick.position;
        }

        _source.Play();
    }
}
