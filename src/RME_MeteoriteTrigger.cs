/*
 * Trigger zones of two kinds act on any entering collider that carries RME_Meteorite. A Catch zone
 * flags the meteorite as caught while it stays inside, and a TakeOut zone completes the challenge
 * on entry.
 */
using UnityEngine;

public class RME_MeteoriteTrigger : MonoBehaviour
{
    private enum OnTriggerEventType
    {
        Catch,
        TakeOut
    }

    [SerializeField] private BoxCollider2D _collider;
    [SerializeField] private OnTriggerEventType _eventType;

    private void OnTriggerEnter2D(Collider2D other)
    {
        RME_Meteorite meteorite = other.GetComponent<RME_Meteorite>();

        if (null == meteorite)
        {
            return;
        }

        switch (_eventType)
        {
            case OnTriggerEventType.Catch:
                meteorite.UpdateCatchState(true);
                break;

            case OnTriggerEventType.TakeOut:
                meteorite.TakeOut();
                break;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        RME_Meteorite meteorite = other.GetComponent<RME_Meteorite>();

        if (null == meteorite)
        {
            return;
        }

        // TakeOut zones ignore exits, so completion is not undone when the meteorite leaves.
        switch (_eventType)
        {
            case OnTriggerEventType.Catch:
                meteorite.UpdateCatchState(false);
                break;
        }
    }
}
