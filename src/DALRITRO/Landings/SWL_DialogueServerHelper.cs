/*
 * Unlocks this landing's dialogue servers as scene states begin; each method only calls Unlock, so
 * nothing here locks a server. OnUsual opens the quest and random servers, while the boss and
 * concert servers each wait for their own state.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class SWL_DialogueServerHelper : MonoBehaviour
    {
        [SerializeField] private LND_BaseDialogueServer _cutSceneServer;
        [SerializeField] private LND_BaseDialogueServer _bossServer;
        [SerializeField] private LND_BaseDialogueServer _concertServer;
        [SerializeField] private LND_BaseDialogueServer _questServer;
        [SerializeField] private LND_BaseDialogueServer _randomServer;


        public void OnUsual()
        {
            _questServer.Unlock();
            _randomServer.Unlock();
        }

        public void OnBeforeBoss() => _bossServer.Unlock();

        public void OnBeforeConcert() => _concertServer.Unlock();

        public void OnArrival() => _cutSceneServer.Unlock();

        public void OnArrivalEnd() => _questServer.Unlock();

        public void OnGirlfriend() => _cutSceneServer.Unlock();
    }
}
