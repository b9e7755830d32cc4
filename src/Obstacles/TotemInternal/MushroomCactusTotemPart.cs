/*
 * A mushroom totem part built straight on the base part. It has its own sprite toggle and no
 * cactus arms. On collapse it hands the owner preset's mushroom count to the controller, which
 * decides whether to pay.
 */
using UnityEngine;

namespace Obstacles.TotemInternal
{
    [RequireComponent(typeof(CommonMushroomPartController))]
    public class MushroomCactusTotemPart : BaseTotemPart
    {
        private SpriteRenderer _sprite;
        private CommonMushroomPartController _mushroomPartController;


        public override bool state
        {
            set
            {
                base.state = value;
                // The sprite is hidden along with the collider whenever the part collapses.
                _sprite.enabled = value;
            }
        }
        
        public override void Init(BaseTotemObstacle owner, BaseTotemObstacle.SharedCollisionData collisionData)
        {
            base.Init(owner, collisionData);
            _sprite = GetComponent<SpriteRenderer>();
            _mushroomPartController = GetComponent<CommonMushroomPartController>();
        }

        protected override void Collapse(BaseTotemObstacle.PartCollapseType collapseType)
        {
            // The base collapse hides the part and notifies the owner before the reward is
            // handled.
            base.Collapse(collapseType);
            var mushroomCount = _owner.preset.mushroomsCount;
            _mushroomPartController.OnHit(mushroomCount, collapseType);
        }
    }
}
