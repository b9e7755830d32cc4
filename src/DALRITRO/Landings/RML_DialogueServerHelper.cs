/*
 * Maps RM Landing scene-state events to the dialogue servers they unlock. The usual state opens
 * quest and random dialogue and before-boss opens the boss server. Each cutscene state opens the
 * cutscene server, and its matching End call opens the quest server.
 */
using UnityEngine;

namespace DALRITRO.Landings {

    public class RML_DialogueServerHelper : MonoBehaviour {

        [SerializeField]
        private LND_BaseDialogueServer _cutSceneServer;
        [SerializeField]
        private LND_BaseDialogueServer _bossServer;
        [SerializeField]
        private LND_BaseDialogueServer _questServer;
        [SerializeField]
        private LND_BaseDialogueServer _randomServer;

        /// <summary>
        /// Of all the calls here, only this one unlocks the random server.
        /// </summary>
        public void OnUsual() {
            _questServer.Unlock();
            _randomServer.Unlock();
        }

        public void OnBeforeBoss() {
            _bossServer.Unlock();
        }

        public void OnArrival() {
            _cutSceneServer.Unlock();
        }

        public void OnArrivalEnd() {
            _questServer.Unlock();
        }

        public void OnGoatMeet() {
            _cutSceneServer.Unlock();
        }

        public void OnGoatMeetEnd() {
            _questServer.Unlock();
        }

        public void OnGoatUnlock() {
            _cutSceneServer.Unlock();
        }

        public void OnGoatUnlockEnd() {
            _questServer.Unlock();
        }

    }

}
