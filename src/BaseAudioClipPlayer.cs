/*
 * Base for components that drive one assigned AudioSource, with optional playback on enable and
 * stop on disable by default; subclasses decide how Play and Stop use the source.
 */
using UnityEngine;

public abstract class BaseAudioClipPlayer : MonoBehaviour
{
    [SerializeField]
    private bool _playOnEnable;
    [SerializeField]
    private bool _stopOnDisable = true;

    [SerializeField]
    protected AudioSource _source;
    public AudioSource source { get { return _source; } set { _source = value; } }

    public abstract void Play();
    public abstract void Stop();

    protected virtual void OnEnable()
    {
        if (_playOnEnable)
        {
            Play();
        }
    }

    protected virtual void OnDisable()
    {
        if (_stopOnDisable)
        {
            Stop();
        }
    }
}
