/*
 * A pooled weed sprite that is shown on Pop and hidden on Push. On Spawn it is placed at the given
 * point, raised by the preset's offset, with a sprite taken from the preset. OnInstantiate caches
 * the transform and GameObject that those steps use.
 */
using UnityEngine;
using DALRITRO.Utilities;

namespace Race.Environment
{
    public class RoadWeed : Poolable<RoadWeed>
    {
        [SerializeField]
        private SpriteRenderer _renderer;
        [SerializeField]
        private RoadWeedsPreset _preset;

        private Transform _transform;
        private GameObject _gameObject;

        public override void OnInstantiate()
        {
            base.OnInstantiate();

            _transform = transform;
            _gameObject = gameObject;
        }
        public override void OnPush()
        {
            _gameObject.SetActive(false);
        }
        public override void OnPop()
        {
            _gameObject.SetActive(true);
        }

        public void Spawn(Vector3 point)
        {
            point.y += _preset.offset;
            _transform.position = point;

            _renderer.sprite = _preset.sprite;
        }
    }
}
