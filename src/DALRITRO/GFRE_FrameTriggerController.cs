/*
 * Forwards 2D trigger enter and exit events as onEnter and onExit, but only for colliders whose
 * GameObject carries a GFRE_Hint, and passes that hint to subscribers.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;

namespace DALRITRO
{
    public class GFRE_FrameTriggerController : MonoBehaviour
    {
        public event Action<GFRE_Hint> onEnter;
        public event Action<GFRE_Hint> onExit;

        private void OnTriggerEnter2D(Collider2D other)
        {
            var hint = other.GetComponent<GFRE_Hint>();
            if (hint)
                onEnter.InvokeSafe(hint);
        }
        
        private void OnTriggerExit2D(Collider2D other)
        {
            var hint = other.GetComponent<GFRE_Hint>();
            if (hint)
                onExit.InvokeSafe(hint);
        }
    }
}
