/*
 * Unlocks the assigned cut-scene dialogue server at arrival, so the server starts handing out its
 * dialogue.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class FBL_DialogueServerHelper : MonoBehaviour
    {
        [SerializeField] private LND_BaseDialogueServer _cutSceneServer;

        public void OnArrival()
        {
            _cutSceneServer.Unlock();
        }
    }
}
