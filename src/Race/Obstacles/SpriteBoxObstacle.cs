    /*
     * Adds a sprite to the breakable box: it is shown on spawn and hidden both on explode and when
     * returned to the pool.
     */
    using UnityEngine;

    public abstract class SpriteBoxObstacle : BoxObstacle {

        [SerializeField] protected SpriteRenderer _sprite;

        #region Lifecycle        
        public override void OnSpawn(Vector2 point) {
            base.OnSpawn(point);
            _sprite.enabled = true;
        }

        public override void OnPush() {
            base.OnPush();
            _sprite.enabled = false;
        }
        #endregion

        protected override void Explode () {
            base.Explode ();
            _sprite.enabled = false;
        }
    }
