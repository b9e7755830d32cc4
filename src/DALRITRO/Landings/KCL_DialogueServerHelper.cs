/*
 * Unlocks the landing's dialogue servers for each scene phase. Arrival opens the cutscene server,
 * the end of arrival opens the quest server, the usual state opens the cutscene, quest and random
 * servers, and before-boss opens only the boss server. Nothing here locks a server again.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_DialogueServerHelper : MonoBehaviour
    {
        [SerializeField] private LND_BaseDialogueServer _cutSceneServer;
        [SerializeField] private LND_BaseDialogueServer _bossServer;
        [SerializeField] private LND_BaseDialogueServer _questServer;
        [SerializeField] private LND_BaseDialogueServer _randomServer;

        public void OnUsual()
        {
            _cutSceneServer.Unlock();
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
    }
}
