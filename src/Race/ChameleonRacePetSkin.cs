/*
 * Flashes a hue effect on a material when the pet gets hit. Awake clears the material, requires at
 * least one afraid map and sets the first one. Each Afraid call chooses a map index, passing in
 * the index from the previous call, and tweens _HueFactor from 0 to 1 over _afraidDuration with
 * _afraidCurve as the ease. OnDestroy sets the factor back to 0 and clears the map.
 */
using DG.Tweening;

using UnityEngine;
using DALRITRO.Utilities;

namespace Race
{
    public class ChameleonRacePetSkin : MonoBehaviour
    {
        private const float kMinFactor = 0f;
        private const float kMaxFactor = 1f;

        private static readonly int kHueMapPropID    = Shader.PropertyToID("_HueMap");
        private static readonly int kHueFactorPropID = Shader.PropertyToID("_HueFactor");

        // Inspector

        [SerializeField]
        private Material _material = null;

        [Header("Afraid")]

        [SerializeField]
        private Texture2D[] _afraidMaps = null;

        [SerializeField]
        private AnimationCurve _afraidCurve = null;

        [SerializeField]
        private float _afraidDuration = 0f;

        // Variables

        private Tween _tween;
        /// <summary>
        /// Index of the current afraid map; it starts at -1 and is passed back to RandomIndexExcept
        /// on each call.
        /// </summary>
        private int _prevMapIndex = -1;

        // Unity Functions

        private void Awake()
        {
            ResetMaterial();
            Init();
        }

        private void OnDestroy()
        {
            ResetMaterial();
        }

        // Functions

        public void Afraid()
        {
            float force = kMinFactor;

            // Any previous tween gets CompleteSafe before the new tween is assigned, so only one
            // tween drives the factor at a time.
            _tween.CompleteSafe();

            // The tween starts from a local force of 0 and writes every step straight into the
            // material's _HueFactor.
            _tween = DOTween.To(() => force, (x) =>
            {
                force = x;
                _material.SetFloat(kHueFactorPropID, force);
            }, kMaxFactor, _afraidDuration);

            // The inspector curve acts as the ease, so it shapes how the factor rises over the
            // duration.
            _tween.SetEase(_afraidCurve);

            _prevMapIndex = _afraidMaps.RandomIndexExcept(_prevMapIndex);
            _material.SetTexture(kHueMapPropID, _afraidMaps[_prevMapIndex]);
        }

        // Initializers

        private void ResetMaterial()
        {
            _material.SetFloat(kHueFactorPropID, kMinFactor);
            _material.SetTexture(kHueMapPropID, null);
        }
        private void Init()
        {
            // Throws when the array is empty, which lets Afraid and the line below index into it.
            ThrowIf.Argument.IsEqualTo(_afraidMaps.Length, 0, "There must be at least one Afraid Map!");
            _material.SetTexture(kHueMapPropID, _afraidMaps[0]);
        }
    }
}
