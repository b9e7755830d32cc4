using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Raises its event on each kick, for listeners that take no kicker.
/// </summary>
public class KickableEvent : MonoBehaviour, IKickObserver
{
    [SerializeField]
    private UnityEvent _onKick;

    public void Init()
    {
    }

    public void OnKick(IKicker kicker)
    {
        _onKick.Invoke();
    }
}
