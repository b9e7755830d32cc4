/*
 * A pooled spike that rises out of the ground and sinks back. Spawn places it at a randomly
 * jittered point with a random tilt, either already raised or starting below the surface and
 * tweening up after a delay. Disappear tweens it down and returns it to the pool when the tween
 * completes, and returning it kills any running tween. Neither tween starts while the spike is in
 * the pool.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

namespace Race.Common.Boss
{
    public class CrowIceSpike : PoolRecyclable<CrowIceSpike>
    {

        [SerializeField]
        private CrowIceSpikePreset _preset = null;

        [SerializeField]
        private SpriteRenderer _sprite = null;


        private Transform _transform;
        private Transform _spriteTransform;
        private Tween _tween;

        private Vector2 _topPosition;
        private Vector2 _bottomPosition;


        public override void OnPush()
        {
            _tween.KillSafe();
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            _transform = transform;
            _spriteTransform = _sprite.transform;
        }

        public void Spawn(Vector2 point)
        {
            Spawn(point, 0f, true);
        }

        public void Spawn(Vector2 point, float delay)
        {
            Spawn(point, delay, false);
        }

        private void Spawn(Vector2 point, float delay, bool instantly)
        {
            // Each read of the preset's offset and angle draws new random values. Example: point
            // (2,1), offset (0.03,-0.02) and heightBelowSurface -0.2 give top (2.03,0.98) and
            // bottom (2.03,0.78).
            point += _preset.offset;
            _topPosition = point;
            _bottomPosition = point + new Vector2(0f, _preset.heightBelowSurface);

            if (instantly)
            {
                _transform.localPosition = _topPosition;
            }
            else
            {
                _transform.localPosition = _bottomPosition;
                Appear(delay);
            }
            // The tilt is applied to the sprite child, so the root's movement tweens are
            // unaffected.
            _spriteTransform.localRotation = Quaternion.AngleAxis(_preset.angle, Vector3.forward);
        }

        private void Appear(float delay)
        {
            if (this.isInPool)
                return;

            var duration = _preset.appearanceDuration;
            var ease = _preset.appearanceEase;

            // Any previous tween is killed so that two movements never run on the transform at
            // once.
            _tween.KillSafe();
            _tween = _transform.DOLocalMove(_topPosition, duration)
                .SetDelay(delay)
                .SetEase(ease);
        }

        public void Disappear()
        {
            if (this.isInPool)
                return;

            var duration = _preset.disappearanceDuration;
            var delay = _preset.disappearanceDelay;
            var ease = _preset.disappearanceEase;

            _tween.KillSafe();
            // Recycle runs only when the sink completes; a tween killed earlier never returns the
            // spike to the pool.
            _tween = _transform.DOLocalMove(_bottomPosition, duration)
                .SetDelay(delay)
                .SetEase(ease)
                .OnComplete(Recycle);
        }
    }
}
