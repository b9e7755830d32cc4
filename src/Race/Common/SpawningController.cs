/*
 * Tweens a supplied transform vertically to the y that SurfaceHelper.Sample gives for a point,
 * playing one sound at the start and another on landing. Init must supply the transform before
 * Spawn is called.
 */
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Common
{
    public class SpawningController : MonoBehaviour
    {
        [SerializeField]
        private SpawningObstaclePreset _preset;
        [SerializeField]
        private BaseAudioClipPlayer _spawnAudio;
        [SerializeField]
        private BaseAudioClipPlayer _dropAudio;

        private Transform _transform;

        public void Init(Transform transform)
        {
            _transform = transform;
        }
        public void Spawn(Vector2 point)
        {
            Drop(point);

            _spawnAudio.Play();
        }

        private void Drop(Vector2 point)
        {
            Vector2 target = point;
            SurfaceHelper.Sample(ref target);

            // Time equals height difference divided by speed. For example, going from y 4 to y -1
            // at dropSpeed 5 takes 1 second. Abs keeps the time positive when the target lies
            // above the start.
            float duration = Mathf.Abs((target.y - point.y) / _preset.dropSpeed);
            _ = _transform.DOMoveY(target.y, duration).SetEase(_preset.dropCurve).OnComplete(() =>
                {
                    _dropAudio.Play();
                });
        }
    }
}
