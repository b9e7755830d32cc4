/*
 * A wooden totem part that adds a mushroom reward on collapse through the required controller
 * component.
 */
using UnityEngine;

namespace Obstacles.TotemInternal
{
    [RequireComponent(typeof(CommonMushroomPartController))]
    public class MushroomWoodenTotemPart : WoodenTotemPart
    {
        private CommonMushroomPartController _mushroomPartController;

        public override void Init(BaseTotemObstacle owner, BaseTotemObstacle.SharedCollisionData collisionData)
        {
            base.Init(owner, collisionData);
            _mushroomPartController = GetComponent<CommonMushroomPartController>();
        }

        protected override void Collapse(BaseTotemObstacle.PartCollapseType collapseType)
        {
            // Owner notification comes first, then the preset mushroom count goes to the
            // controller.
            base.Collapse(collapseType);
            var mushroomCount = _owner.preset.mushroomsCount;
            _mushroomPartController.OnHit(mushroomCount, collapseType);
        }
    }
}
