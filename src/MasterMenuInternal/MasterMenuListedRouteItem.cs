/*
 * Exposes a backlight reference, set in the inspector, as read-only.
 */
using UnityEngine;

namespace MasterMenuInternal {
    public class MasterMenuListedRouteItem : MonoBehaviour {
        [SerializeField] BaseBacklight _backlight;
        public BaseBacklight backlight {get {return _backlight;}}
    }
}
