/*
 * Non-master server that never offers dialogue through polling. Outside code pushes dialogues in
 * through Play and stops them through Stop. It unlocks itself during Init. Because it is not a
 * master, a master's dialogue can interrupt its dialogue, and it cannot interrupt a master's.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_TamePetServer : LND_BaseDialogueServer
    {
        public override bool isMaster => false;
        
        public override BaseDialogue GetDialogue()
        {
            return null;
        }

        protected override void InitInternal()
        {
            Unlock();
        }

        public void Play(BaseDialogue dialogue)
        {
            if (!IsInitedWithLog())
            {
                return;
            }
            
            // Passes false for both log flags of the manager's play call.
            _owner.PlayDialogue(dialogue, this, false, false);
        }

        public void Stop()
        {
            if (!IsInitedWithLog())
            {
                return;
            }
            
            // The player is stopped only while this server's dialogue is playing, so another
            // server's dialogue is not cut off.
            if (_owner.IsBusy(this))
            {
                _owner.player.Stop();
            }
        }

        private bool IsInitedWithLog()
        {
            // False until Init has set _owner.
            if (_owner == null)
            {
                return false;
            }

            return true;
        }
    }
}
