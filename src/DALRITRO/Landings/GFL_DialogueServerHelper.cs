/*
 * Maps each landing scene phase, or the end of one, to the dialogue servers that may serve
 * dialogue in it. The scene manager calls one method per phase, and each call only unlocks or
 * locks the serialized servers it names. No call undoes another call's unlocks, so unlocks build
 * up across calls within a scene.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class GFL_DialogueServerHelper : MonoBehaviour
    {
        [SerializeField] private LND_BaseDialogueServer _cutSceneServer;
        [SerializeField] private LND_BaseDialogueServer _bossServer;
        [SerializeField] private LND_BaseDialogueServer _ferretUnlockServer;
        [SerializeField] private LND_BaseDialogueServer _ferretQuestServer;
        [SerializeField] private LND_BaseDialogueServer _questServer;
        [SerializeField] private LND_BaseDialogueServer _randomServer;

        public void OnUsual()
        {
            _ferretUnlockServer.Unlock();
            _ferretQuestServer.Unlock();
            _questServer.Unlock();
            _randomServer.Unlock();
        }

        public void OnBeforeBoss()
        {
            _ferretUnlockServer.Unlock();
            _bossServer.Unlock();
        }

        /// <summary>
        /// The cut-scene server is unlocked for the arrival phase, and again for the ferret meet
        /// phase.
        /// </summary>
        public void OnArrival()
        {
            _cutSceneServer.Unlock();
        }

        public void OnArrivalEnd()
        {
            _questServer.Unlock();
        }

        public void OnFerretMeet()
        {
            _cutSceneServer.Unlock();
        }

        public void OnFerretMeetEnd()
        {
            _questServer.Unlock();
        }

        public void OnFerretUnlock()
        {
            // Only the ferret quest server is locked here; the ferret unlock server and every
            // other server keep their current state.
            _ferretQuestServer.Lock();
        }
    }
}
