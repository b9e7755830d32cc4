/*
 * Receives Animator events by method name and passes each to a static Action through
 * DelegateUtility.InvokeSafe, so listeners can subscribe without a reference to this component.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

/// <summary>
/// Handle Animator events and transmit to delegates.
/// </summary>
public class SWE_SpolohAnimationEventHandler : MonoBehaviour
{
    public static Action spolohStep;
    public static Action spolohSit;
    public static Action spolohTransformed;

    private void AnimEvent_OnSpolohTransformed() => DelegateUtility.InvokeSafe(spolohTransformed);
    private void AnimEvent_Step() => DelegateUtility.InvokeSafe(spolohStep);
    private void AnimEvent_SitDownOnChair() => DelegateUtility.InvokeSafe(spolohSit);
}
