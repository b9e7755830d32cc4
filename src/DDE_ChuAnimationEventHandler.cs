/*
 * Receives Unity animation events, which call these private methods by name, and forwards each one
 * to DDE_Chu as an Event value. This keeps clip event names apart from the character logic. Init
 * must be called before any event fires.
 */
using UnityEngine;

public class DDE_ChuAnimationEventHandler : MonoBehaviour
{
    /// <summary>
    /// Each value is handled in DDE_Chu.ReceiveAnimEvent, and a value with no case there is
    /// ignored.
    /// </summary>
    public enum Event
    {
        SatDownOnChair,
        GotUpFromChair,
        GotUpFromFloor,
        ShakeOffStarted,
        Fall,
        ChairStandSound
    }

    private DDE_Chu _receiver;

    #region public methods
    public void Init(DDE_Chu receiver)
    {
        _receiver = receiver;
    }
    #endregion

    #region anim event handlers
    private void AnimEvent_SitDownOnChair()
    {
        _receiver.ReceiveAnimEvent(Event.SatDownOnChair);
    }

    private void AnimEvent_GetUpFromChair()
    {
        _receiver.ReceiveAnimEvent(Event.GotUpFromChair);
    }

    private void AnimEvent_OnSitTurnFinished()
    {

    }

    private void AnimEvent_EndStandup()
    {
        _receiver.ReceiveAnimEvent(Event.GotUpFromFloor);
    }

    private void AnimEvent_ShakeOff()
    {
        _receiver.ReceiveAnimEvent(Event.ShakeOffStarted);
    }

    private void AnimEvent_Fall()
    {
        _receiver.ReceiveAnimEvent(Event.Fall);
    }

    private void AnimEvent_ChairStandSound()
    {
        _receiver.ReceiveAnimEvent(Event.ChairStandSound);
    }
    #endregion
}
