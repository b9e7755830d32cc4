/*
 * Contract for scene objects that react to a mirage: Init is called once, then OnMirageBegin with
 * the mirage's x span, then OnMirageEnd.
 */
using UnityEngine;

namespace Mirage {

    public abstract class BaseMirageSubordinate : MonoBehaviour {

        public abstract void Init ();
        public abstract void OnMirageBegin ( float begin, float end );
        public abstract void OnMirageEnd ();
    }
}
