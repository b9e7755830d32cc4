/*
 * Base for pooled billboards. OnInstantiate caches the transform and game object, Spawn moves the
 * billboard to a point and activates it, and OnPush deactivates it. Subclasses decide what
 * Activate does; spawnOffset is a serialized value exposed to callers.
 */
using UnityEngine;

namespace Quests.BillboardsInternal
{
    public abstract class BillboardsBaseBillboard : PoolRecyclable<BillboardsBaseBillboard>
    {
        public float spawnOffset { get { return _spawnOffset; } }

        [SerializeField] protected Animator _animator;
        [SerializeField] protected float _spawnOffset;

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

        public virtual void Spawn(Vector2 point)
        {
            _transform.position = point;
            _gameObject.SetActive(true);
        }


        public abstract void Activate(bool immediately = false);

        /// <summary>
        /// Проверка, что это не null-ссылка на уничтоженный объект
        /// </summary>
        static public implicit operator bool(BillboardsBaseBillboard self)
        {
            // The comparison goes through UnityEngine.Object's overloaded inequality, so a
            // destroyed billboard also converts to false.
            return null != self;
        }
    }
}
