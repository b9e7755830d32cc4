/*
 * Raises a serializable event that carries the kicker on every kick.
 */
using UnityEngine;
using UnityEngine.Events;

public class KickableParamEvent : MonoBehaviour, IKickObserver
{
    /// <summary>
    /// A concrete subclass is needed so the generic UnityEvent can be serialized and edited in the
    /// inspector.
    /// </summary>
    [System.Serializable]
    public class KickEvent : UnityEvent<IKicker> { }

    [SerializeField]
    private KickEvent   _onKick;

    public void Init()
    {
    }

    public void OnKick(IKicker kicker)
    {
        _onKick.Invoke(kicker);
    }
}
