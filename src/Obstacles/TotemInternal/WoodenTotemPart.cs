/*
 * A totem part drawn by one sprite on the same object, shown or hidden with the part's state.
 */
using UnityEngine;

namespace Obstacles.TotemInternal
{
    public class WoodenTotemPart : BaseTotemPart
    {
        private SpriteRenderer _sprite;


        public override bool state
        {
            set
            {
                base.state = value;
                _sprite.enabled = value;
            }
        }

        public override void Init(BaseTotemObstacle owner, BaseTotemObstacle.SharedCollisionData collisionData)
        {
            base.Init(owner, collisionData);
            // Cached after base.Init so the state setter has a renderer to toggle.
            _sprite = GetComponent<SpriteRenderer>();
        }
    }
}
