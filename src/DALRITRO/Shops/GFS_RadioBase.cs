/*
 * Defines the shared shape of the shop radio variants: a program source, a toggle-click source,
 * Init and ToggleState that each variant must supply, and an optional SaveState hook.
 */
using UnityEngine;

namespace DALRITRO.Shops
{
    public abstract class GFS_RadioBase : MonoBehaviour
    {
        [Header("Audio")]
        [SerializeField]
        protected AudioSource _radioSource = null;
        [SerializeField]
        protected AudioSource _toggleSource = null;

        public abstract void Init();
        public abstract void ToggleState();

        public virtual void SaveState()
        {
        }
    }
}
