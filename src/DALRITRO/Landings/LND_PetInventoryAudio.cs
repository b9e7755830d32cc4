/*
 * Holds the pet inventory's four UI sounds (open, close, select and deny), set in the editor and
 * exposed read-only to the inventory and its slots.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_PetInventoryAudio : MonoBehaviour
    {
        [SerializeField]
        private UIAudioClip _open;
        [SerializeField]
        private UIAudioClip _close;
        [SerializeField]
        private UIAudioClip _select;
        [SerializeField]
        private UIAudioClip _deny;



        public UIAudioClip open   {get {return _open;}}
        public UIAudioClip close  {get {return _close;}}
        public UIAudioClip select {get {return _select;}}
        public UIAudioClip deny   {get {return _deny;}}
    }
}
