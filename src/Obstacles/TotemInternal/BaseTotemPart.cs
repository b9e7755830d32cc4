/*
 * Base for one stackable totem piece whose collider and state flag are kept in step. A trigger
 * contact is first registered in collision data shared with the owning obstacle. Only when that
 * registration succeeds does the part collapse and report the collapse kind to its owner. Init
 * must run before Stack or state, since it caches the collider, transform and height.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace Obstacles.TotemInternal
{
    public abstract class BaseTotemPart : MonoBehaviour
    {
        private enum HitType { Vehicle, Bumper, Goat, None }

        [SerializeField] protected ParticleSystem _particles = null;

        protected BaseTotemObstacle.SharedCollisionData _collisionData;
        protected Transform _transform;
        protected BaseTotemObstacle _owner;
        protected Collider2D _collider;
        protected float _height;
        protected int _index;
        protected bool _state;

        public virtual bool state
        {
            get => _state;
            set
            {
                _state = value;
                // The state setter keeps the collider matching the flag, so a collapsed part stops
                // receiving trigger contacts.
                _collider.enabled = value;
            }
        }

        public Collider2D collider => _collider;

        public float height => _height;

        public int index => _index;

        /// <summary>
        /// Local top edge of the part; localPosition.y 1.5 with height 1 gives (0, 2.5, 0).
        /// </summary>
        public Vector3 top => new Vector3(0, _transform.localPosition.y + _height, 0);


        private void OnTriggerEnter2D(Collider2D other)
        {
            if (!_collider.enabled)
            {
                return;
            }

            // Shared data lets parts of one obstacle filter a contact already handled; the part
            // reacts only when Add returns true.
            if (_collisionData.Add(other))
            {
                switch (GetHitType(other))
                {
                    // Vehicle hits also vibrate; contacts with any other tag fall through to no
                    // action.
                    case HitType.Vehicle:
                        Vibrate();
                        Collapse(BaseTotemObstacle.PartCollapseType.Vehicle);
                        break;
                    case HitType.Bumper:
                        Collapse(BaseTotemObstacle.PartCollapseType.Bumper);
                        break;
                    case HitType.Goat:
                        Collapse(BaseTotemObstacle.PartCollapseType.Goat);
                        break;
                }
            }
        }

        public virtual void Init(BaseTotemObstacle owner, BaseTotemObstacle.SharedCollisionData collisionData)
        {
            _owner = owner;
            _transform = transform;
            _collisionData = collisionData;
            _collider = GetComponent<Collider2D>();
            CalculateHeight();
        }

        public virtual void Stack(Vector2 position, int index)
        {
            _transform.localPosition = position;
            _index = index;
            state = true;
        }

        public void Collapse()
        {
            // Guarded by the flag so particles play only on the first collapse.
            if (_state)
            {
                state = false;
                _particles.Play();
            }
        }

        protected virtual void Collapse(BaseTotemObstacle.PartCollapseType collapseType)
        {
            Collapse();
            // The owner is notified even if the part had already collapsed.
            _owner.OnPartExplode(this, collapseType);
        }

        protected void Vibrate()
        {
            var preset = _owner.vibrationPreset;
            if (null != preset)
            {
                VibrationHelper.Vibrate(preset, true);
            }
        }

        private void CalculateHeight()
        {
            var enabled = _collider.enabled;

            // Bounds are read with the collider enabled, and the original flag is restored
            // afterwards.
            _collider.enabled = true;

            var bounds = _collider.bounds;
            var worldSize = bounds.size;
            // Converts the world size to local units; a world height of 2 under a y scale of 2
            // gives 1.
            var localSize = _transform.InverseTransformVector(worldSize);
            
            _height = localSize.y;
            
            _collider.enabled = enabled;
        }

        private static HitType GetHitType(Component component)
        {
            if (component.CompareTag("VehicleBody"))
            {
                return HitType.Vehicle;
            }
            else if (component.CompareTag("Bumper"))
            {
                return HitType.Bumper;
            }
            else if (component.CompareTag("Goat"))
            {
                return HitType.Goat;
            }
            else
            {
                return HitType.None;
            }
        }
    }
}
