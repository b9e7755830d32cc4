/*
 * Acts as the hub for one kickable object. On Awake it gets its Collider2D and every IKickObserver
 * component on the same GameObject, then calls Init on each of them once. Each Kick is then
 * forwarded to all those observers in the order GetComponents returned them. Lock and Unlock turn
 * the collider off and on, and order is what KickableHelper.Closest compares.
 */
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class KickableMaster : MonoBehaviour, IKickable
{
    [SerializeField]
    private int             _order;

    private bool            _isInited;
    private Collider2D      _trigger;
    private IKickObserver[] _observers;

    public int order
    {
        get { return _order; }
    }

    /// <summary>
    /// Reset runs when the component is added or reset in the editor and puts the object on the
    /// ObstacleSpecial layer.
    /// </summary>
    protected void Reset()
    {
        gameObject.layer   = SmartTagsAndLayers.Layers.ObstacleSpecial.Get;
    }

    protected void Awake()
    {
        Init();
    }

    public void Init()
    {
        // The guard lets other code call Init before Awake without the observers being captured
        // and initialized twice.
        if(_isInited)
        {
            return;
        }

        _isInited   = true;
        CaptureTrigger();
        // Observers added after Init are not in the array and will never be notified.
        CaptureObservers();
        InitObservers();
    }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    private void LogWrongLayer()
    {
        int   layer     = gameObject.layer;
        int   kExpLayer = SmartTagsAndLayers.Layers.ObstacleSpecial.Get;
    }

    private void CaptureTrigger()
    {
        _trigger   = GetComponent<Collider2D>();
    }

    private void CaptureObservers()
    {
        _observers   = GetComponents<IKickObserver>();
    }

    private void InitObservers()
    {
        for(int i = 0, n = _observers.Length; i < n; ++i)
        {
            _observers[i].Init();
        }
    }

    private void NotifyObservers(IKicker kicker)
    {
        for(int i = 0, n = _observers.Length; i < n; ++i)
        {
            _observers[i].OnKick(kicker);
        }
    }

    public void Kick(IKicker kicker)
    {
        NotifyObservers(kicker);
    }

    public void Lock()
    {
        // Disabling the collider only stops contacts through it; Kick still notifies the observers
        // if it is called directly.
        _trigger.enabled   = false;
    }

    public void Unlock()
    {
        _trigger.enabled   = true;
    }
}
