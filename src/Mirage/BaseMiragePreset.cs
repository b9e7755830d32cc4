using UnityEngine;

namespace Mirage
{
    /// <summary>
    /// Base class for <see href="BaseMirage"/> settings presets.
    /// </summary>
    public abstract class BaseMiragePreset : ScriptableObject
    {
        /// <summary>
        /// Zoom is a relative factor. ZoomOut multiplies by it and ZoomIn by its inverse, so it
        /// must not be zero.
        /// </summary>
        [SerializeField]
        private Vector3 _offset = Vector3.zero;
        [Header("Zoom")]
        [SerializeField]
        private float _zoom = 0.78f;
        [SerializeField]
        private float _zoomOutDelay = 4f;
        [SerializeField]
        private float _zoomOutDuration = 12f;
        /// <summary>
        /// Defaults to zero.
        /// </summary>
        [SerializeField]
        private float _length = default;
        [SerializeField]
        private float _zoomInDelay = default;
        [SerializeField]
        private float _zoomInDuration = 4f;
        [Header("Theme audio")]
        [SerializeField]
        private float _themeFadeInDelay = default;
        [SerializeField]
        private float _themeFadeInDuration = 2.5f;
        [SerializeField]
        private float _themeFadeOutDelay = default;
        [SerializeField]
        private float _themeFadeOutDuration = 1.5f;

        public Vector3 offset => _offset;
        public float length => _length;
        /// <summary>
        /// Zoom factor used for Mirage.
        /// </summary>
        public float zoom => _zoom;
        /// <summary>
        /// Time in seconds mirage should wait before play 'zoom out' animation.
        /// </summary>
        public float zoomOutDelay => _zoomOutDelay;
        /// <summary>
        /// Duration of mirage 'zoom out' animation.
        /// </summary>
        public float zoomOutDuration => _zoomOutDuration;
        /// <summary>
        /// Time in seconds mirage should wait before play 'zoom in' animation.
        /// </summary>
        public float zoomInDelay => _zoomInDelay;
        /// <summary>
        /// Duration of mirage 'zoom in' animation.
        /// </summary>
        public float zoomInDuration => _zoomInDuration;
        /// <summary>
        /// Delay before mirage plays music fade in.
        /// </summary>
        public float themeFadeInDelay => _themeFadeInDelay;
        /// <summary>
        /// Determines how long mirage should play fade in.
        /// </summary>
        public float themeFadeInDuration => _themeFadeInDuration;
        /// <summary>
        /// Delay before mirage plays music fade out.
        /// </summary>
        public float themeFadeOutDelay => _themeFadeOutDelay;
        /// <summary>
        /// Determines how long mirage should play fade out.
        /// </summary>
        public float themeFadeOutDuration => _themeFadeOutDuration;
    }
}
