/*
 * Measures the ground under an owner transform by casting three downward rays on each Update, one
 * from above the owner's centre and one from each of two probe positions. The back, front and
 * middle hits must each land on a collider with the configured tag whose surface is Regular or
 * Enhanced. Each later ray is cast only if the earlier ones succeeded. On full success the probe
 * stores the middle hit's distance to the owner and the back-to-front direction, so Update must
 * run before the properties hold fresh values.
 */
using UnityEngine;
using SC.Math;

public class SurfaceProbeController
{
    /// <summary>
    /// Rays start 5 units above the sample points and run 10 units, so they reach 5 units below the
    /// owner's centre height.
    /// </summary>
    private const float kDistance = 10f;
    private const float kHalfDistance = 5f;
    private static readonly Vector2 kVector2Down = Vector2.down;
    private static readonly Vector2 kUpOffset = kHalfDistance * Vector2.up;
    /// <summary>
    /// The buffer is shared by every instance; hits beyond 32 are dropped.
    /// </summary>
    private static RaycastHit2D[] _hits = new RaycastHit2D[32];

    private Transform _owner;
    private Transform _backProbe;
    private Transform _frontProbe;
    private ContactFilter2D _contactFilter;
    private Vector2 _surfaceDir;
    private Vector2 _backPoint;
    private Vector2 _frontPoint;
    private Vector2 _middlePoint;
    private float _middleHeight;

    private string _tag;

    private bool _success;

    #region Properties
    public Vector2 surfaceDir
    {
        get
        {
            return _surfaceDir;
        }
    }
    public float surfaceAngle
    {
        get
        {
            // The angle is in radians: direction (1, 0) gives 0 and (0.7071, 0.7071) gives about
            // 0.785.
            return Mathf.Atan2(_surfaceDir.y, _surfaceDir.x);
        }
    }
    public Vector2 backPoint
    {
        get
        {
            return _backPoint;
        }
    }
    public Vector2 frontPoint
    {
        get
        {
            return _frontPoint;
        }
    }
    public Vector2 middlePoint
    {
        get
        {
            return _middlePoint;
        }
    }
    public float middleHeight
    {
        get
        {
            return _middleHeight;
        }
    }
    public bool success
    {
        get
        {
            return _success;
        }
    }
    public string tag
    {
        get
        {
            return _tag;
        }
        set
        {
            _tag = value;
        }
    }
    public LayerMask layerMask
    {
        get
        {
            return _contactFilter.layerMask;
        }
        set
        {
            // SetLayerMask also turns useLayerMask on, so the mask takes effect.
            _contactFilter.SetLayerMask(value);
        }
    }
    #endregion

    public bool isInRange(float height)
    {
        // Height and direction keep their last successful values after a failed Update, so success
        // is what keeps a stale height from counting here.
        return success && _middleHeight <= height;
    }

    #region Constructor
    public SurfaceProbeController(Transform owner, Transform backProbe, Transform frontProbe, LayerMask layerMask, string tag)
    {
        _owner = owner;
        _backProbe = backProbe;
        _frontProbe = frontProbe;

        _tag = tag;

        _contactFilter = new ContactFilter2D();
        _contactFilter.SetLayerMask(layerMask);
        // Triggers are included, so tagged trigger colliders count as ground.
        _contactFilter.useTriggers = true;
    }
    #endregion

    public void Update()
    {
        Vector2 center = _owner.position;

        // Compute relative probes
        Vector2 wheelToBackProbe = (Vector2)_backProbe.position - center;
        Vector2 wheelToFrontProbe = (Vector2)_frontProbe.position - center;

        // Compute front, back and middle points using probes
        float rot = -_owner.eulerAngles.z;
        // Probe offsets are measured from the owner in world space, then rotated by the negated z
        // angle and added to this raised point.
        Vector2 middlePoint = center + kUpOffset;
        Vector2 frontPoint = middlePoint + wheelToFrontProbe.Rotate(rot);
        Vector2 backPoint = middlePoint + wheelToBackProbe.Rotate(rot);

        // Calculate surface
        this._backPoint = default(Vector2);
        this._frontPoint = default(Vector2);
        this._middlePoint = default(Vector2);
        // The points are reset on each call, but middleHeight and surfaceDir are written only on
        // full success and otherwise keep their earlier values.
        _success = false;

        // A miss here leaves success false and skips the front and middle rays.
        for (int counter = Physics2D.Raycast(backPoint, kVector2Down, _contactFilter, _hits, kDistance), hitIt = 0; hitIt < counter; ++hitIt)
        {
            var hit = _hits[hitIt];
            if (CheckSurface(hit.collider))
            {
                this._backPoint = hit.point;
                _success = true;

                // The first accepted hit in buffer order wins; rejected colliders are passed over.
                break;
            }
        }

        if (_success)
        {
            _success = false;

            for (int counter = Physics2D.Raycast(frontPoint, kVector2Down, _contactFilter, _hits, kDistance), hitIt = 0; hitIt < counter; ++hitIt)
            {
                var hit = _hits[hitIt];
                if (CheckSurface(hit.collider))
                {
                    this._frontPoint = hit.point;
                    _success = true;

                    break;
                }
            }
        }

        if (_success)
        {
            _success = false;

            for (int counter = Physics2D.Raycast(middlePoint, kVector2Down, _contactFilter, _hits, kDistance), hitIt = 0; hitIt < counter; ++hitIt)
            {
                var hit = _hits[hitIt];
                if (CheckSurface(hit.collider))
                {
                    this._middlePoint = hit.point;
                    _success = true;

                    break;
                }
            }
        }

        if (_success)
        {
            // Example: centre (0, 0) and a middle hit at (0, -1.2) give height 1.2; back (0, 0)
            // and front (2, 2) give direction (0.707, 0.707).
            _middleHeight = (center - _middlePoint).magnitude;
            _surfaceDir = (_frontPoint - _backPoint).normalized;
        }
    }
    private bool CheckSurface(Collider2D collider)
    {
        if (collider.CompareTag(_tag))
        {
            var surface = collider.GetComponent<BaseSurface>();
            // Unity's bool conversion treats a missing or destroyed component as false.
            if (surface)
            {
                SurfaceType type = surface.type;
                if (type == SurfaceType.Regular || type == SurfaceType.Enhanced)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
