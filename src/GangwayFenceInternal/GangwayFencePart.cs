/*
 * Shared pooled base for fence stakes and laths. It caches the GameObject and Transform when
 * instantiated, and toggles active state on pop and push. Init must store the preset before a
 * subclass's OnSpawn reads it.
 */
using UnityEngine;

namespace GangwayFenceInternal
{
    public abstract class GangwayFencePart<T> : Poolable<T> where T : GangwayFencePart<T>
    {
        [SerializeField]
        protected SpriteRenderer _sprite;

        protected GameObject _gameObject;

        protected Transform _transform;

        protected GangwayFencePreset _preset;

        public void Init (GangwayFencePreset preset)
        {
            _preset = preset;
        }

        public override void OnInstantiate ()
        {
            base.OnInstantiate();
            _gameObject = gameObject;
            _transform = transform;
        }

        /// <summary>
        /// Uses the cached GameObject, so OnInstantiate must have run before the part is popped.
        /// </summary>
        public override void OnPop ()
        {
            _gameObject.SetActive(true);
        }

        public override void OnPush ()
        {
            _gameObject.SetActive(false);
        }
    }
}
