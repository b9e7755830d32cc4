/*
 * Lifecycle shared by UI audio players: Awake captures the target control, OnEnable subscribes to
 * it and OnDisable unsubscribes, so the capture happens before the first link.
 */
using UnityEngine;

public abstract class BaseUIAudioPlayer : MonoBehaviour
{
    public abstract void LinkSelectable();
    protected abstract void UnlinkSelectable();
    protected abstract void CaptureSelectable();

    protected virtual void Awake()
    {
        CaptureSelectable();
    }

    protected virtual void OnEnable()
    {
        LinkSelectable();
    }

    protected virtual void OnDisable()
    {
        UnlinkSelectable();
    }
}
