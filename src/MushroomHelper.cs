/*
 * Finds a ground point under a given x by casting one ray straight down and walking its surface
 * hits. Plain ground ends the search, accepting the point only if its slope fits the range. Hill
 * fakes and obstacle zones are stepped over. Any other or unknown surface ends the search with no
 * point.
 */
using SC.Pools.Interfaces;
using UnityEngine;

public static class MushroomHelper
{
    public enum SurfaceSpawnType
    {
        Ok,
        Skip,
        Drop
    }

    private const string kSurfaceTag = ("Surface");

    private const float kRaycastUp = (100f);
    private const float kRaycastDistance = (200f);

    private readonly static Vector2 kVector2Up = Vector2.up;
    private readonly static Vector2 kVector2Down = Vector2.down;
    private readonly static FloatRange kFullSlopeRange = new FloatRange(-180f, 180f);


    /// <summary>
    /// Shared static buffer reused by every call. A ray with more than 32 hits only reports the
    /// first 32.
    /// </summary>
    private static RaycastHit2D[] _hits = new RaycastHit2D[32];
    private static ContactFilter2D _contactFilter = new ContactFilter2D
    {
        useTriggers = (false),
        useLayerMask = (true),
        layerMask = (Race.Consts.LayerMasks.AllGroundSurface),
    };


    public static SurfaceSpawnType GetSurfaceSpawnType(BaseSurface surface)
    {
        // A null surface, or any type not listed below, counts as Drop.
        var result = SurfaceSpawnType.Drop;
        if (null != surface)
        {
            switch (surface.type)
            {
                case SurfaceType.Ground:
                    result = SurfaceSpawnType.Ok;
                    break;

                case SurfaceType.HillFake:
                case SurfaceType.ObstacleZone:
                    result = SurfaceSpawnType.Skip;
                    break;
            }
        }
        return result;
    }
    
    public static bool SampleSurface(float moment, out Vector2 point)
    {
        return SampleSurface(moment, kFullSlopeRange, out point);
    }

    public static bool SampleSurface(float moment, FloatRange slopeRange, out Vector2 point)
    {
        point = default(Vector2);
        // Starts at y = 100 and runs 200 down, so surfaces between y = 100 and y = -100 are found,
        // nearest (topmost) first.
        var size = Physics2D.Raycast(new Vector2(moment, kRaycastUp), kVector2Down, _contactFilter, _hits, kRaycastDistance);
        for (var i = 0; i < size; i++)
        {
            var hit = _hits[i];
            var collider = hit.collider;
            // Hits on colliders without the Surface tag are ignored.
            if (collider.CompareTag(kSurfaceTag))
            {
                var spawnType = GetSurfaceSpawnType(BaseSurface.Get(collider));
                switch (spawnType)
                {
                    case SurfaceSpawnType.Ok:
                        // Degrees between the normal and up: 0 on flat ground, 30 on a 30°
                        // incline. The full -180..180 range therefore accepts every slope.
                        var slope = Vector2.Angle(hit.normal, kVector2Up);
                        if (slopeRange.Contains(slope))
                        {
                            point = hit.point;
                            return (true);
                        }
                        else
                        {
                            // The first real ground decides the result. Too steep a slope fails at
                            // once instead of trying lower hits.
                            return (false);
                        }

                    case SurfaceSpawnType.Drop:
                        return (false);
                }
            }
        }
        return (false);
    }
}
