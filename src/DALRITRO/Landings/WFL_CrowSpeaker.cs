/*
 * A Speaker that, each time it is locked, runs the base lock and then invokes the one listener set
 * through SetTalkListener. A later call to SetTalkListener replaces the earlier listener.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    public class WFL_CrowSpeaker : Speaker
    {
        System.Action _listener;

        public void SetTalkListener(System.Action listener)
        {
            _listener = listener;
        }

        public override void Lock()
        {
            base.Lock();
            _listener.InvokeSafe();
        }
    }
}
