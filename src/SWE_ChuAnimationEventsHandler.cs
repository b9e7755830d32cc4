/*
 * Raises two static events from animation event methods, which SWE_Chu uses to learn when the turn
 * to the mummy ends and when the character sits on the chair.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_ChuAnimationEventsHandler : MonoBehaviour
{
    public static event Action chuTurnToMummy; 
    public static event Action chuSatOnChair; 
    
    private void AnimEvent_OnSitTurnFinished()
    {
        chuTurnToMummy.InvokeSafe();
    }

    private void AnimEvent_SitDownOnChair()
    {
        chuSatOnChair.InvokeSafe();
    }
}
