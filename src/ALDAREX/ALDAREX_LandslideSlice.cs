/*
 * A pooled surface segment of the landslide. Fall tweens it down by the preset depth and fades its
 * ground sprite out, both slowed or sped up by a speed taken from its preset. Refresh kills any
 * running tweens and restores full alpha, and runs on push, on spawn and before every fall so a
 * reused slice starts from a visible state.
 */
using DG.Tweening;

using DALRITRO.Utilities;

using UnityEngine;

namespace ALDAREX {
    public class ALDAREX_LandslideSlice : BaseSimpleSurfaceSlice<ALDAREX_LandslideSlice> {
        private const float kMinGlowAlpha = 1F;
        /// <summary>
        /// The value the glow fades to, fully transparent.
        /// </summary>
        private const float kMaxGlowAlpha = 0F;

        #region Serizalized
        [SerializeField]
        private ALDAREX_LandslideSlicePreset _preset;
        #endregion

        private GameObject _gameObject;

        private Tween _fallTween;
        private Tween _glowTween;

        public override void OnInstantiate() {
            base.OnInstantiate();

            _gameObject = gameObject;
        }

        public override void OnPop() {
            base.OnPop();

            _gameObject.SetActive(true);
        }

        public override void OnPush() {
            base.OnPush();

            Refresh();

            _gameObject.SetActive(false);
        }

        public override void OnSpawn(Vector2 point) {
            Refresh();

            base.OnSpawn(point);
        }

        /// <summary>
        /// t is mapped to a speed, and both durations are divided by it. With the default 0.25 to 1
        /// range, t = 0 makes a 1 second fall last 4 seconds.
        /// </summary>
        public void Fall(float t = 0F) {
            Refresh();

            var speed = _preset.GetSpeed(t);

            var ease = _preset.fallEase;
            var depth = _preset.fallDepth;
            var duration = _preset.fallDuration / speed;
            // The fall is relative to the current local y, and fallDepth is negative by default,
            // so the slice moves down.
            var endPositionY = _transform.localPosition.y + depth;
            _fallTween = _transform.DOLocalMoveY(endPositionY, duration).SetEase(ease);

            var glowEase = _preset.glowEase;
            var glowDuration = _preset.glowDuration / speed;
            _glowTween = _groundSprite.DOFade(kMaxGlowAlpha, glowDuration).SetEase(glowEase);
        }

        /// <summary>
        /// Gives the obstacle the slice width for its predicted slice count.
        /// </summary>
        public new float GetWidth() {
            return base.GetWidth();
        }

        private void Refresh() {
            _fallTween.KillSafe();
            _glowTween.KillSafe();

            _groundSprite.SetAlpha(1F);
        }
    }
}
