/*
 * Rotates a star transform with a DOTween tween whose rotation, duration, mode and easing come
 * from a preset asset.
 */
using UnityEngine;
using DALRITRO.Utilities;
using DG.Tweening;

namespace DALRITRO.Landings
{
    public class LND_CallboardStarSpinner : MonoBehaviour
    {
        [SerializeField]
        private LND_CallboardStarSpinnerPreset _preset = null;
        [SerializeField]
        private Transform _transform = null;

        private Tween _tween;

        public void Spin()
        {
            // Finishes the previous tween first so each spin starts from a settled angle. With the
            // default additive mode, this means successive spins stack cleanly.
            _tween.CompleteSafe();
            _tween = _transform.DORotate(_preset.rotation, _preset.duration, _preset.mode).SetEase(_preset.ease);
        }

        public void Complete()
        {
            // Called when an entry becomes Unlocked, so a spin cut short by the backlight hiding
            // jumps straight to its end rotation.
            _tween.CompleteSafe();
        }
    }
}
