/*
 * Owns a ring of Bézier curves and extends it as time moves forward. Tack compares the incoming
 * moment with the world x of the path's end (local end plus _target's x) and calls GenerateTill
 * once the moment passes it; GenerateTill advances an optional master first, then this generator.
 * Sampling converts into _target's local space when a target is set, and the deep variants add the
 * master's sampled height so chained generators stack. Init creates the path and must run before
 * sampling or applying; repeated calls do nothing.
 */
using DALRITRO.Collections;
using System;
using UnityEngine;
using WunderCameraExtra;

public abstract class BasePathGenerator : TickableGenerator
{
    /// <summary>
    /// A generator set as its own master is cleared in OnValidate, since SampleDeep and
    /// GenerateTill would otherwise call into themselves.
    /// </summary>
    [SerializeField, Optional] protected BasePathGenerator _master;
    [SerializeField, Optional] protected Transform _target;
    /// <summary>
    /// Passed to the path as its ring capacity.
    /// </summary>
    [SerializeField] protected int _capacity = 256;

    [NonSerialized] protected RingBezierPath _path;
    [NonSerialized] protected WunderCameraParallaxLayer _parallaxLayer;

    [NonSerialized] protected bool _isInited;


    public RingBezierPath path { get { return _path; } }
    public BasePathGenerator master { get { return _master; } }


    protected virtual void OnValidate()
    {
        if (this == _master)
        {
            _master = null;
        }
    }

    public override void Init()
    {
        base.Init();
        Init(_capacity);
    }

    /// <summary>
    /// Deep - means return some view of point in path with master path awareness
    /// and controled y dimention
    /// </summary>
    public virtual bool SampleDeep(ref Vector2 deepPoint, bool world = false)
    {
        // Own height and the master's height at the same x are summed; e.g. 0.3 plus 0.5 with a
        // target at y 2 and world true gives 2.8. deepPoint stays unchanged unless every sample
        // succeeds.
        Vector2 z = deepPoint;
        bool zz = SampleOnce(ref z);

        if (_master)
        {
            Vector2 zzz = deepPoint;
            // The master samples without world, so its target's y is not added.
            zz &= _master.SampleDeep(ref zzz);
            if (zz) z.y += zzz.y;
        }

        if (zz)
        {
            deepPoint.y = z.y;
            if (world && _target) deepPoint.y += _target.position.y;
        }

        return zz;
    }

    /// <summary>
    /// Sample view of point in path
    /// </summary>
    public virtual bool SampleOnce(ref Vector2 oncePoint)
    {
        if (_target)
        {
            // Only y is copied back, so the caller's world x is kept.
            Vector2 localOffset = _target.position;
            Vector2 localPoint = oncePoint - localOffset;

            bool zz = _path.Sample(ref localPoint);

            oncePoint.y = localPoint.y;

            return zz;
        }

        return _path.Sample(ref oncePoint);
    }

    /// <summary>
    /// Get view of next end point, partial know about future
    /// </summary>
    public virtual bool GetNextEndPoint(ref Vector2 deepPoint, bool world = true)
    {
        bool succ = true;
        Vector2 zz = deepPoint;

        if (_target)
        {
            Vector2 localOffset = _target.position;

            // Both axes are made local, as in SampleOnce; x is returned to world afterwards.
            Vector2 o = zz;
            o -= localOffset;
            succ = _path.GetNextEndPoint(ref o);
            o.x += localOffset.x;
            zz = o;
        }
        else
        {
            succ = _path.GetNextEndPoint(ref zz);
        }

        // The master is sampled at the end point's world x so its height stacks onto it.
        if (_master)
        {
            Vector2 o = zz;
            succ &= _master.SampleDeep(ref o);
            if (succ) zz.y += o.y;
        }

        if (succ)
        {
            deepPoint = zz;
            if (world && _target) deepPoint.y += _target.position.y;
        }

        return succ;
    }

    /// <summary>
    /// Sample both the once view and the deep view of point in path
    /// </summary>
    public virtual bool Sample(ref Vector2 deepPoint, out Vector2 oncePoint, bool world = false)
    {
        Vector2 zz = deepPoint;
        bool succ = SampleOnce(ref zz);

        // oncePoint receives only this path's height and is written even when sampling fails.
        oncePoint = zz;

        if (_master)
        {
            Vector2 o = deepPoint;
            succ &= _master.SampleDeep(ref o);
            if (succ) zz.y += o.y;
        }

        if (succ)
        {
            deepPoint.y = zz.y;
            if (world && _target) deepPoint.y += _target.position.y;
        }

        return succ;
    }

    /// <summary>
    /// Apply overloads pass values straight to the path without the target offset, unlike
    /// DiscardAfter, which converts world input to local first.
    /// </summary>
    public virtual void Apply(BaseAppliableSegmentGenerator segmentGenerator, Vector2 point)
    {
        segmentGenerator.Apply(_path, point);
    }

    public virtual void Apply(BezierCurve curve, Vector2 point)
    {
        _path.ReplaceBack(curve, point);
    }

    public virtual void Apply(BaseAppliableSegmentGenerator segmentGenerator)
    {
        segmentGenerator.Apply(_path);
    }

    public virtual void Apply(BezierCurve curve)
    {
        _path.ReplaceBack(curve);
    }

    public virtual void DiscardAfter(Vector2 point)
    {
        if (_target)
        {
            point -= (Vector2)_target.position;
        }
        _path.DiscardAfter(point);
    }

    public virtual void DiscardAfter(float moment)
    {
        if (_target)
        {
            moment -= _target.position.x;
        }
        _path.DiscardAfter(moment);
    }

    /// <summary>
    /// The master extends first so a deep sample at this moment can read both paths.
    /// </summary>
    public void GenerateTill(float moment)
    {
        if (master)
        {
            master.GenerateTillInternal(moment);
        }

        GenerateTillInternal(moment);
    }

    protected abstract void GenerateTillInternal(float moment);

    protected virtual void Init(int capacity)
    {
        if (_isInited)
        {
            return;
        }
        _isInited = true;

        // The ring is created here with the capacity passed in.
        _path = new RingBezierPath(capacity);

        InitParallaxLayer();

        if (_master)
        {
            // The master runs its own public Init, so it uses its own _capacity.
            _master.Init();
        }
    }

    protected override void Tack(float moment)
    {
        if (_path != null)
        {
            var curves = _path.curves;

            // On an empty path the limit stays near float.MinValue even after the target offset,
            // so any moment triggers generation.
            float maxLimit = float.MinValue;
            if (!curves.isEmpty)
            {
                maxLimit = curves.back.p2.x;
            }

            if (_target)
            {
                maxLimit += _target.position.x;
            }

            if (moment > maxLimit)
            {
                GenerateTill(moment);
            }
        }
    }

    protected abstract void GenerateCurves();

    protected void InitParallaxLayer()
    {
        if (_target)
        {
            // Found on the target or a parent; without a target the layer stays null.
            _parallaxLayer = _target.GetComponentInParent<WunderCameraParallaxLayer>();
        }
    }
}
