/*
 * Maps scene-phase hooks to unlocking the right dialogue servers. When a cutscene starts, the
 * cutscene server is unlocked. When it ends, the quest server is unlocked. OnUsual opens the quest
 * and random servers, and OnBeforeBoss opens the boss server. No method here locks a server, so
 * each hook only adds to what is already open.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class WFL_DialogueServerHelper : MonoBehaviour
    {
        [SerializeField]
        LND_BaseDialogueServer _cutSceneServer;

        [SerializeField]
        LND_BaseDialogueServer _bossServer;

        [SerializeField]
        LND_BaseDialogueServer _questServer;

        [SerializeField]
        LND_BaseDialogueServer _randomServer;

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

        public void OnOwlMeet()
        {
            _cutSceneServer.Unlock();
        }

        public void OnOwlMeetEnd()
        {
            _questServer.Unlock();
        }

        public void OnOwlUnlock()
        {
            _cutSceneServer.Unlock();
        }

        public void OnCrowBack()
        {
            _cutSceneServer.Unlock();
        }

        public void OnCrowBackEnd()
        {
            _questServer.Unlock();
        }
    }
}
