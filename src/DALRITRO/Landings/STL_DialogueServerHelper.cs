/*
 * Unlocks dialogue servers for each landing phase: quest and random in the usual phase, boss
 * before the boss fight, the cut-scene server for arrival and fox unlock, and the quest server
 * when those cut-scenes end. Nothing here locks a server again.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class STL_DialogueServerHelper : MonoBehaviour
    {
        [SerializeField] LND_BaseDialogueServer _cutSceneServer = default;
        [SerializeField] LND_BaseDialogueServer _bossServer = default;
        [SerializeField] LND_BaseDialogueServer _questServer = default;
        [SerializeField] LND_BaseDialogueServer _randomServer = default;

        public void OnUsual()
        {
            _questServer.Unlock();
            _randomServer.Unlock();
        }

        public void OnBeforeBoss()
        {
            _bossServer.Unlock();
        }

        public void OnArrival()
        {
            _cutSceneServer.Unlock();
        }

        public void OnArrivalEnd()
        {
            _questServer.Unlock();
        }

        public void OnFoxUnlock()
        {
            _cutSceneServer.Unlock();
        }

        public void OnFoxUnlockEnd()
        {
            _questServer.Unlock();
        }
    }
}
