using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Forwards each kick to inspector-wired listeners without the kicker argument.
/// </summary>
public class KickableEvent : MonoBehaviour, IKickObserver
{
    [SerializeField]
    private UnityEvent   _onKick;

    public void Init()
    {
    }

    public void OnKick(IKicker kicker)
    {
        _onKick.Invoke();
    }
}
