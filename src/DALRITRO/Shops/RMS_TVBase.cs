/*
 * Holds the on/off behaviour shared by the shop TVs. A white overlay fades in and the screen
 * squashes to zero height when the TV is off, and the reverse happens when it is on, either
 * tweened or instantly. Subclasses extend TurnOn and TurnOff and supply Init and SaveState.
 */
using UnityEngine;

using DG.Tweening;

using DALRITRO.Utilities;

namespace DALRITRO.Shops
{
    public abstract class RMS_TVBase : MonoBehaviour
    {
        private const float kOnScaleY = 1f;
        private const float kOffScaleY = 0f;
        /// <summary>
        /// The overlay is transparent while the TV is on and fully opaque while it is off.
        /// </summary>
        private const float kOnAlpha = 0f;
        private const float kOffAlpha = 1f;
        private const float kToggleDuration = 0.15f;

        [SerializeField]
        private Transform _screenTransform = null;
        [SerializeField]
        private SpriteRenderer _whiteScreenRenderer = null;
        [SerializeField]
        protected Animator _animator = null;
        [SerializeField]
        protected AudioSource _tvProgramSource = null;
        [SerializeField]
        protected AudioSource _toggleSource = null;

        /// <summary>
        /// This flag stays set until the tween finishes, and while it is set, toggles are ignored
        /// so two transitions cannot overlap.
        /// </summary>
        private bool _isToggling = false;
        protected bool _isOn = false;

        public virtual void Init()
        {
        }

        public virtual void SaveState()
        {
        }

        public void ToggleState()
        {
            if (_isToggling) { return; }
            _isToggling = true;

            _toggleSource.Play();
            if (_isOn)
            {
                TurnOff();
            }
            else
            {
                TurnOn(false);
            }
        }

        protected virtual void TurnOn(bool instant)
        {
            _isOn = true;
            _animator.enabled = true;
            if (instant)
            {
                _whiteScreenRenderer.SetAlpha(kOnAlpha);
                _screenTransform.RescaleLocalY(kOnScaleY);
                // An instant turn-on has no tween whose completion would clear the flag, so it is
                // cleared here.
                _isToggling = false;
            }
            else
            {
                _whiteScreenRenderer.DOFade(kOnAlpha, kToggleDuration);
                _screenTransform.DOScaleY(kOnScaleY, kToggleDuration).OnComplete(() => _isToggling = false);
            }
            _tvProgramSource.Play();
        }

        protected virtual void TurnOff()
        {
            _isOn = false;
            _whiteScreenRenderer.DOFade(kOffAlpha, kToggleDuration);
            _screenTransform.DOScaleY(kOffScaleY, kToggleDuration).OnComplete(() => _isToggling = false);
            _tvProgramSource.Stop();
            // Disabling the animator freezes the current video until the TV is turned back on.
            _animator.enabled = false;
        }
    }
}
