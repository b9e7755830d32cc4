/*
 * Drives the look of one swirling rubbish silhouette: the controller writes phase, speed, fade and
 * verticalSpeed each frame. Phase sets scale and a phase alpha from the preset ranges, fade sets a
 * separate fade alpha, and the sprite shows their product. Init must run before phase is set,
 * since it caches the transform.
 */
using UnityEngine;
using DALRITRO.Utilities;
using ColorUtility = DALRITRO.Utilities.ColorUtility;

namespace TornadoBossInternal
{
    public class RubbishSilhouette : MonoBehaviour
    {
        private static readonly int kSpeedFloatHash = Animator.StringToHash("Speed");


        public bool isFlipped
        {
            get
            {
                return _scaleYSign < 0f;
            }
            set
            {
                // Takes effect the next time phase is set, which rebuilds the scale with this
                // sign.
                _scaleYSign = value ? -1f : 1f;
            }
        }

        public float fade
        {
            get
            {
                return _fadeAlpha;
            }
            set
            {
                _fadeAlpha = value;

                // Example: fade 0.5 with phase alpha 0.75 shows the sprite at 0.375.
                float alpha = _fadeAlpha * _phaseAlpha;

                _sprite.SetAlpha(alpha);
            }
        }

        public float phase
        {
            set
            {
                // Cosine maps phase 0 to 1 and phase π to 0, so the scale and alpha ranges are
                // swept over each full swing.
                float phaseNorm = Mathf.Cos(value) * .5f + .5f;

                _phaseAlpha = _preset.alphaRange.Lerp(phaseNorm);

                float alpha = _fadeAlpha * _phaseAlpha;

                _sprite.SetAlpha(alpha);


                float phaseScale = _preset.scaleRange.Lerp(phaseNorm);

                // The Y scale takes the flip sign, so a flipped silhouette is mirrored vertically.
                _transform.localScale = new Vector3(phaseScale, phaseScale * _scaleYSign, 1f);
            }
        }

        public float speed
        {
            set
            {
                _animator.SetFloat(kSpeedFloatHash, value);
            }
        }


        [SerializeField] private Animator _animator;
        [SerializeField] private SpriteRenderer _sprite;
        [SerializeField] private RubbishSilhouettePreset _preset;

        /// <summary>
        /// Set by the controller and lowered to zero during the throw; the vertical swirl reads it
        /// each frame.
        /// </summary>
        [System.NonSerialized] public float verticalSpeed; // units/sec

        private Transform _transform;

        private float _fadeAlpha;
        private float _phaseAlpha;

        private float _scaleYSign = 1f;


        public void Init()
        {
            _transform = transform;

            gameObject.SetActive(false);
        }

        public void Recycle()
        {
            gameObject.SetActive(false);
        }
    }
}
