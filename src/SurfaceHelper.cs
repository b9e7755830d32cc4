/*
 * Finds ground points on surfaces by casting rays or a box down into 2D physics and keeping hits
 * on colliders tagged Surface. Most overloads start 100 units above the given point and cast 200
 * units, so they cover from 100 above to 100 below it. On success the ref point becomes the hit
 * point; otherwise it is left unchanged. Plain overloads use a ground-layer filter without
 * triggers, while filtered ones cover all ground layers, triggers included, and let a
 * SurfaceFilter accept, skip or reject each surface.
 */
using UnityEngine;
using DALRITRO.Utilities;

public static class SurfaceHelper
{
    private const string kSurfaceTag = "Surface";
    private const float kRaycastUp = 100f;
    private const float kRaycastDistance = 200f;
    private static readonly Vector2 kVector2Down = Vector2.down;
    private static readonly Vector2 kVector2NegativeInfinity = Vector2.negativeInfinity;
    /// <summary>
    /// Every cast here shares one 32-entry buffer, so hits past 32 are dropped and results stay
    /// valid only until the next call.
    /// </summary>
    private static RaycastHit2D[] _hits = new RaycastHit2D[32];
    private static ContactFilter2D _usualSurfaceContactFilter = new ContactFilter2D() { useTriggers = false, useLayerMask = true, layerMask = SmartTagsAndLayers.Layers.Ground.Mask };
    private static ContactFilter2D _allGroundContactFilter = new ContactFilter2D() { useTriggers = true, useLayerMask = true, layerMask = Race.Consts.LayerMasks.AllGroundSurface };

    #region Surface Sampling
    public static bool Sample(ref Vector2 point, bool withOffset = true)
    {
        Vector2 origin = point;
        if (withOffset)
        {
            origin.y += kRaycastUp;
        }

        for (int counter = Physics2D.Raycast(origin, kVector2Down, _usualSurfaceContactFilter, _hits, kRaycastDistance), hitIt = 0; hitIt < counter; ++hitIt)
        {
            var hit = _hits[hitIt];
            // Returns the first tagged hit in buffer order; untagged ground hits are passed over.
            if (hit.collider.CompareTag(kSurfaceTag))
            {
                point = hit.point;
                return true;
            }
        }
        return false;
    }
    public static bool Sample(ref Vector2 point, SurfaceFilter surfaceFilter, bool withOffset = true)
    {
        Vector2 origin = point;
        if (withOffset)
        {
            origin.y += kRaycastUp;
        }

        for (int counter = Physics2D.Raycast(origin, kVector2Down, _allGroundContactFilter, _hits, kRaycastDistance), hitIt = 0; hitIt < counter; ++hitIt)
        {
            var hit = _hits[hitIt];
            var collider = hit.collider;
            if (collider.CompareTag(kSurfaceTag))
            {
                BaseSurface surface = BaseSurface.Get(collider);
                SurfaceSpawnType type = surfaceFilter(surface);
                // Ok takes this hit, Drop ends the search with failure, and Skip moves on to the
                // next hit.
                switch (type)
                {
                    case SurfaceSpawnType.Ok:
                        point = hit.point;
                        return true;
                    case SurfaceSpawnType.Drop:
                        return false;
                }
            }
        }
        return false;
    }
    public static bool Sample(ref Vector2 point, SurfaceFilter surfaceFilter, out RaycastHit2D hit, bool withOffset = true)
    {
        // On a false return, hit is the dropped or last examined hit; it stays default only when
        // the cast hit nothing.
        hit = default(RaycastHit2D);
        Vector2 origin = point;
        if (withOffset)
        {
            origin.y += kRaycastUp;
        }

        for (int counter = Physics2D.Raycast(origin, kVector2Down, _allGroundContactFilter, _hits, kRaycastDistance), hitIt = 0; hitIt < counter; ++hitIt)
        {
            hit = _hits[hitIt];
            var collider = hit.collider;
            if (collider.CompareTag(kSurfaceTag))
            {
                BaseSurface surface = BaseSurface.Get(collider);
                SurfaceSpawnType type = surfaceFilter(surface);
                switch (type)
                {
                    case SurfaceSpawnType.Ok:
                        point = hit.point;
                        return true;
                    case SurfaceSpawnType.Drop:
                        return false;
                }
            }
        }
        return false;
    }
    public static bool Sample(ref Vector2 point, ContactFilter2D contactFilter, bool withOffset = true)
    {
        // We should use Filters from sample instances to avoid using of ordinary filters:

        ContactFilter2D save = _usualSurfaceContactFilter;
        // The caller's filter replaces the shared plain filter only for the nested call, and the
        // saved filter is restored before returning.
        _usualSurfaceContactFilter = contactFilter;

        bool result = Sample(ref point, withOffset);

        _usualSurfaceContactFilter = save;

        return result;
    }
    public static bool Sample(ref Vector2 point, Vector2 direction)
    {
        // No offset here: the ray starts at the point itself and runs 200 units along the given
        // direction.
        for (int counter = Physics2D.Raycast(point, direction, _usualSurfaceContactFilter, _hits, kRaycastDistance), hitIt = 0; hitIt < counter; ++hitIt)
        {
            var hit = _hits[hitIt];
            if (hit.collider.CompareTag(kSurfaceTag))
            {
                point = hit.point;
                return true;
            }
        }
        return false;
    }
    public static bool Sample(ref Vector2 point, out RaycastHit2D hit, bool withOffset = true)
    {
        // Each examined hit is stored here, so on failure hit is the last one examined, or default
        // if there were none.
        hit = default(RaycastHit2D);

        Vector2 origin = point;
        if (withOffset)
        {
            origin.y += kRaycastUp;
        }

        for (int counter = Physics2D.Raycast(origin, kVector2Down, _usualSurfaceContactFilter, _hits, kRaycastDistance), hitIt = 0; hitIt < counter; ++hitIt)
        {
            hit = _hits[hitIt];
            if (hit.collider.CompareTag(kSurfaceTag))
            {
                point = hit.point;
                return true;
            }
        }
        return false;
    }
    public static bool Sample(ref Vector2 point, out RaycastHit2D hit, ContactFilter2D contactFilter, bool withOffset = true)
    {
        // We should use Filters from sample instances to avoid using of ordinary filters:

        ContactFilter2D save = _usualSurfaceContactFilter;
        _usualSurfaceContactFilter = contactFilter;

        bool result = Sample(ref point, out hit, withOffset);

        _usualSurfaceContactFilter = save;

        return result;
    }
    public static bool SampleBox(ref Vector2 point, Vector2 size)
    {
        // Position
        bool success = false;
        // Starts at negative infinity so the first tagged hit always replaces it; a later hit
        // replaces it only when it is higher.
        Vector2 result = kVector2NegativeInfinity;
        Vector2 origin = point;
        origin.y += kRaycastUp;

        // Search
        for (int counter = Physics2D.BoxCast(origin, size, 0, kVector2Down, _usualSurfaceContactFilter, _hits, kRaycastDistance), hitIt = 0; hitIt < counter; ++hitIt)
        {
            var hit = _hits[hitIt];
            // Keeps the highest tagged contact of the box sweep whatever the hit order; hits at y
            // 2 and 3.5 give 3.5.
            if (hit.collider.CompareTag(kSurfaceTag) && hit.point.y > result.y)
            {
                result = hit.point;
                success = true;
            }
        }
        if (success) { point = result; }

        return success;
    }
    #endregion

    #region Particles And Markers
    public static bool IsRidable(BaseSurface surface)
    {
        // Any non-null surface counts as ridable.
        bool ridable = false;
        if (null != surface)
        {
            ridable = true;
        }
        return ridable;
    }
    public static bool IsParticleEmittable(BaseSurface surface)
    {
        // Only Regular surfaces emit particles; null and every other type give false.
        bool emittable = false;
        if (null != surface)
        {
            var type = surface.type;
            switch (type)
            {
                case SurfaceType.Regular:
                    emittable = true;
                    break;
            }
        }
        return emittable;
    }
    public static bool IsMarkerSpawnable(BaseSurface surface)
    {
        // Same rule as for particles: only Regular surfaces accept markers.
        bool spawnable = false;
        if (null != surface)
        {
            SurfaceType type = surface.type;
            switch (type)
            {
                case SurfaceType.Regular:
                    spawnable = true;
                    break;
            }
        }
        return spawnable;
    }
    #endregion

    #region Enums
    /// <summary>
    /// Return values of a SurfaceFilter; Skip, like any value other than Ok or Drop, lets the
    /// search continue.
    /// </summary>
    public enum SurfaceSpawnType
    {
        Ok,
        Skip,
        Drop,
    }

    #endregion

    #region Surface Filters
    public delegate SurfaceSpawnType SurfaceFilter(BaseSurface surface);
    #endregion
}
