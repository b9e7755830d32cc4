/*
 * Receives the mummy's animation events: it forwards turn-to-talk completion to DDE_Mummy and
 * broadcasts the end of the remote animation as tvStateChanged.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;
using UnityEngine.Serialization;

public class DDE_MummyAnimEventHandler : MonoBehaviour
{
    [SerializeField] private DDE_Mummy _receiver;
    public static event Action tvStateChanged;

    private void AnimEvent_MummyTurnedToTalk()
    {
        _receiver.OnTurnedToTalk();
    }

    private void AnimEvent_MummyRemoteEnd()
    {
        tvStateChanged.InvokeSafe();
    }
}
