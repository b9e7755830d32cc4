/*
 * A road stones proxy that waits for the world builder's moment to pass each stone's x by one
 * unit. It applies no gap scaling and samples the surface through a filter that accepts land and
 * lake ice.
 */
using UnityEngine;
using DALRITRO.Utilities;
using SurfaceSpawnType = SurfaceHelper.SurfaceSpawnType;
using SurfaceFilter = SurfaceHelper.SurfaceFilter;

namespace Race.Environment
{
    public class RoadStonesProxy : BaseRoadStonesProxy
    {
        private WorldBuilder _worldBuilder;

        protected override float moment
        {
            get { return _worldBuilder.moment - 1; }
        }
        protected override float gapFactor
        {
            get { return 1; }
        }
        protected override bool SampleSurface(ref Vector2 point, BasePathGenerator pathGenerator)
        {
            return SurfaceHelper.Sample(ref point, SurfaceFilter);
        }

        public override void OnInstantiate()
        {
            base.OnInstantiate();
            // Set after base.OnInstantiate. That is early enough because moment is only read by
            // the row coroutine, which starts on spawn.
            _worldBuilder = BaseRaceManager.I.worldBuilder;
        }

        private static SurfaceSpawnType SurfaceFilter(BaseSurface surface)
        {
            // Anything that is not Land or LakeIce, including no surface at all, yields Drop.
            SurfaceSpawnType result = SurfaceSpawnType.Drop;
            if (null != surface)
            {
                SurfaceType type = surface.type;

                switch (type)
                {
                    case SurfaceType.Land:
                    case SurfaceType.LakeIce:
                        result = SurfaceSpawnType.Ok;
                        break;
                }
            }
            return result;
        }
    }
}
