/*
 * Turns this landing's dialogue servers on per scene state. Each public method is named after a
 * state or its end and only calls Unlock or Lock on the servers that state uses. Only
 * OnBeforeBossEnd locks anything, so servers unlocked by the other methods stay unlocked as far as
 * this class goes.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class DDL_DialogueServerHelper : MonoBehaviour
    {
        [SerializeField] private LND_BaseDialogueServer _cutSceneServer;
        [SerializeField] private LND_BaseDialogueServer _carRestoreServer;
        [SerializeField] private LND_BaseDialogueServer _bossServer;
        [SerializeField] private LND_BaseDialogueServer _questServer;
        [SerializeField] private LND_BaseDialogueServer _randomServer;


        /// <summary>
        /// The usual state unlocks every server except the boss one.
        /// </summary>
        public void OnUsual()
        {
            _cutSceneServer.Unlock();
            _carRestoreServer.Unlock();
            _questServer.Unlock();
            _randomServer.Unlock();
        }

        public void OnBeforeBoss()
        {
            _bossServer.Unlock();
            _questServer.Unlock();
            _randomServer.Unlock();
        }

        /// <summary>
        /// Ends the boss phase by locking the same three servers that OnBeforeBoss unlocked.
        /// </summary>
        public void OnBeforeBossEnd()
        {
            _bossServer.Lock();
            _questServer.Lock();
            _randomServer.Lock();
        }

        public void OnArrival() => _cutSceneServer.Unlock();

        public void OnArrivalEnd()
        {
            _carRestoreServer.Unlock();
            _questServer.Unlock();
        }

        public void OnCarRestore()
        {
            _carRestoreServer.Unlock();
            _questServer.Unlock();
        }

        public void OnChameleonMeet() => _cutSceneServer.Unlock();

        public void OnChameleonMeetEnd() => _questServer.Unlock();

        public void OnChameleonUnlock() => _cutSceneServer.Unlock();

        public void OnTomb() => _cutSceneServer.Unlock();
    }
}
