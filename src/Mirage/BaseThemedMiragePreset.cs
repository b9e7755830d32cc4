/*
 * Extends the mirage preset with delay and duration settings for fading an ambient sound in and
 * out, which the deer mirage reads when it starts and stops.
 */
using UnityEngine;

namespace Mirage
{
    public abstract class BaseThemedMiragePreset : BaseMiragePreset
    {
        [SerializeField]
        protected float _ambientFadeInDelay = default;
        [SerializeField]
        protected float _ambientFadeInDuration = 4f;
        [SerializeField]
        protected float _ambientFadeOutDelay = 1f;
        [SerializeField]
        protected float _ambientFadeOutDuration = 4f;

        public float ambientFadeInDelay => _ambientFadeInDelay;
        public float ambientFadeInDuration => _ambientFadeInDuration;
        public float ambientFadeOutDelay => _ambientFadeOutDelay;
        public float ambientFadeOutDuration => _ambientFadeOutDuration;
    }
}
