/*
 * A barrel totem part that also pays out mushrooms on collapse.
 */
using UnityEngine;

namespace Obstacles.TotemInternal
{
    /// <summary>
    /// RequireComponent ensures the controller fetched in Init exists.
    /// </summary>
    [RequireComponent(typeof(CommonMushroomPartController))]
    public class MushroomBarrelTotemPart : BarrelTotemPart
    {
        private CommonMushroomPartController _mushroomPartController;


        public override void Init(BaseTotemObstacle owner, BaseTotemObstacle.SharedCollisionData collisionData)
        {
            base.Init(owner, collisionData);
            _mushroomPartController = GetComponent<CommonMushroomPartController>();
        }
        
        protected override void Collapse(BaseTotemObstacle.PartCollapseType collapseType)
        {
            // The base collapse runs first; then the owner preset's mushroom count goes to the
            // controller, which pays only for vehicle or bumper hits.
            base.Collapse(collapseType);
            var mushroomCount = _owner.preset.mushroomsCount;
            _mushroomPartController.OnHit(mushroomCount, collapseType);
        }
    }
}
