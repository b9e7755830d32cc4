/*
 * A tongue that crawls along the surface beside the vehicle. Init builds three parallel lists:
 * animated points read from children, dynamic copies of them, and empty blended points that the
 * spline renderer draws through. Attack starts three coroutines. The approach moves the root
 * through _edgeOffsetRange relative to the vehicle until released, then retreats. The point update
 * snaps dynamic points to the surface, adds weighted animated offsets into the blended points, and
 * keeps the damager on the tip. A timed trigger plays the Hit animation. _isInProgress drops only
 * when the retreat ends, and that also stops the point updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using WunderCameraExtra;
using DALRITRO.Utilities;
using Object    = UnityEngine.Object;
using Range     = FloatRange;
using ThrowIf   = DALRITRO.Utilities.ThrowIf;
using Time      = UnityEngine.Time;



public class GiantCrawlTongue : GiantBaseTongue {



    #region Structs



    /// <summary>
    /// Pairs an animator-driven point with its transform and a reference local position, which
    /// UpdatePoints subtracts from the current local position.
    /// </summary>
    private struct AnimatedPoint {

        public GiantCrawlTongueAnimatedPoint    point;
        public Vector2                          prevPosition;
        public Transform                        transform;



        public AnimatedPoint(GiantCrawlTongueAnimatedPoint point, Transform transform) {
            this.point = point;
            this.transform = transform;
            prevPosition = Vector2.zero;
        }



        public AnimatedPoint(GiantCrawlTongueAnimatedPoint point, Transform transform, Vector2 prevPosition) {
            this.point = point;
            this.transform = transform;
            this.prevPosition = prevPosition;
        }
    }



    #endregion



    #region Static Fields



    private static readonly Vector2 kVector2Zero        = Vector2.zero;
    /// <summary>
    /// Played at the start of each attack so every attack begins from the same animator state.
    /// </summary>
    private static readonly int kDefaultStateHash   = Animator.StringToHash("Tip");
    private static readonly int kHitTriggerHash     = Animator.StringToHash("Hit");

    #endregion



    #region Fields



    [Header("Main")]
    [SerializeField] private SplineLineRenderer         _spline;
    [SerializeField] private Animator                   _animator;
    [SerializeField] private Transform                  _animatedPointsRoot;
    [SerializeField] private Transform                  _dynamicPointsRoot;
    [SerializeField] private Transform                  _blendedPointsRoot;

    /// <summary>
    /// At 0 a point takes the sampled surface height, at 1 it keeps its own height, and values in
    /// between blend the two.
    /// </summary>
    [SerializeField, NormalizedRange]   private float   _surfaceSmoothness  = 0.5f;
    /// <summary>
    /// Multiplies the spline width at each point to lift that point above the surface, so wider
    /// parts of the tongue sit higher.
    /// </summary>
    [SerializeField]                    private float   _offsetFactor       = 1f;

    [Header("Attack")]
    [SerializeField] private Range  _edgeOffsetRange                = new Range(-2.5f, -1.2f);
    [SerializeField] private float  _followerInfluence              = 1f;
    [SerializeField] private float  _followerInfluenceInDuration    = 0.5f;
    [SerializeField] private float  _followerInfluenceOutDuration   = 0.5f;
    [SerializeField] private float  _approachDuration               = 2f;
    [SerializeField] private float  _retreatDuration                = 1f;
    /// <summary>
    /// Extra time after _approachDuration before the Hit trigger fires.
    /// </summary>
    [SerializeField] private float  _hitDelay                       = 0.5f;
    /// <summary>
    /// Delay after AnimEvent_OnHit before _isRelaxed is set, which ends the approach and starts the
    /// retreat.
    /// </summary>
    [SerializeField] private float  _relaxDelay                     = 2f;

    private List<AnimatedPoint> _animatedPoints;
    private List<Transform>     _dynamicPoints;
    private List<Transform>     _blendedPoints;

    private BaseFollowerTarget  _followerTarget;
    private BasePathGenerator   _surfacePath;
    private Transform           _lastPointTransform;

    private Transform           _damagerTransform;
    private Transform           _target;

    private bool _isRelaxed;

    #endregion



    #region Unity lifecycle



    /// <summary>
    /// Order matters here. base.Init must cache _transform before InitInternals registers it with
    /// the camera follower. InitAnimatedPoints must run first because the dynamic and blended lists
    /// are sized from _animatedPoints.
    /// </summary>
    public override void Init(Action onRelease) {
        base.Init(onRelease);
        InitAnimatedPoints();
        InitDynamicPoints();
        InitBlendedPoints();
        InitInternals();
    }



    #endregion



    #region API



    /// <summary>
    /// _hasMissed starts true; only a damager hit or Cancel clears it. The three coroutines run
    /// side by side and coordinate only through _isRelaxed and _isInProgress.
    /// </summary>
    public void Attack() {
        _hasMissed      = true;
        _isRelaxed      = false;
        _isInProgress   = true;
        _damager.state  = true;
        
        _animator.Play(kDefaultStateHash);

        StartCoroutine(ApproachCoroutine());
        StartCoroutine(UpdatePointsCoroutine());
        StartCoroutine(HitCoroutine());
    }



    /// <summary>
    /// Cancel starts no coroutine of its own. Setting _isRelaxed ends the approach loop, so the
    /// tongue releases and retreats as usual, and _isInProgress stays true until the retreat
    /// finishes. With the damager off and _hasMissed cleared, a cancelled attack reports hasMissed
    /// as false.
    /// </summary>
    public override void Cancel() {
        if (_isInProgress) {
            _isRelaxed      = true;
            _hasMissed      = false;
            _damager.state  = false;
        }
    }



    #endregion



    #region Private Methods



    /// <summary>
    /// Reads every child of _animatedPointsRoot and stores its GiantCrawlTongueAnimatedPoint with
    /// its starting local position.
    /// </summary>
    private void InitAnimatedPoints() {
        var count       = _animatedPointsRoot.childCount;
        _animatedPoints = new List<AnimatedPoint>(count);

        for (int i = 0; i < count; i++) {
            var twin    = _animatedPointsRoot.GetChild(i);
            var point   = twin.GetComponent<GiantCrawlTongueAnimatedPoint>();
            var anim    = new AnimatedPoint(point, twin, twin.localPosition);

            _animatedPoints.Add(anim);
        }

        ThrowIf.Argument.IsNotEqualTo(count, _animatedPoints.Count, "Not all animated points have 'GiantCrawlingTongueAnimatedPoint' component!");
    }



    /// <summary>
    /// Clones each animated point's transform under _dynamicPointsRoot, so dynamic point i
    /// corresponds to animated point i.
    /// </summary>
    private void InitDynamicPoints() {
        var count       = _animatedPoints.Count;
        _dynamicPoints  = new List<Transform>(count);

        for (int i = 0; i < count; i++) {
            var twin = _animatedPoints[i].transform;
            CreateDynamicPoint(_dynamicPointsRoot, twin);
        }
    }



    /// <summary>
    /// At least one animated point is required, because the last blended point is read by index and
    /// becomes the tip that carries the damager.
    /// </summary>
    private void InitBlendedPoints() {
        var count       = _animatedPoints.Count;
        _blendedPoints  = new List<Transform>(count);

        for (int i = 0; i < count; i++) {
            var point = new GameObject("Point").transform;
            point.parent = _blendedPointsRoot;
            _blendedPoints.Add(point);
        }

        _lastPointTransform = _blendedPoints[count - 1];
        _spline.SetPoints(_blendedPoints);
    }



    /// <summary>
    /// Registers this transform with the camera follower at zero offset. Its influence stays under
    /// the control of the fade tweens.
    /// </summary>
    private void InitInternals() {
        var manager         = BaseRaceManager.I;
        _surfacePath        = manager.worldBuilder.surfacePathGenerator;
        _followerTarget     = manager.camera.follower.AddTarget(_transform, Vector2.zero);
        _target             = manager.vehicle.transform;

        _damagerTransform   = _damager.transform;
    }



    private Transform CreateDynamicPoint(Transform root, Transform twin) {
        var point = Instantiate(twin, root);
        _dynamicPoints.Add(point);
        return point;
    }



    /// <summary>
    /// For each point i, this snaps the dynamic point to the surface height while keeping its x. It
    /// then blends the height with the point's own height by _surfaceSmoothness and lifts it by the
    /// spline width at i/(count-1) times _offsetFactor. The blended point is that position plus the
    /// animated offset scaled by weight. Example: with 5 points, point 2 samples the width curve at
    /// 0.5; if the width is 0.4 and _offsetFactor is 1, it rises 0.4.
    /// </summary>
    private void UpdatePoints() {
        var curve   = _spline.lineRenderer.widthCurve;
        var count   = _dynamicPoints.Count;

        // With a single point, i/(count - 1) would divide by zero, so fewer than two points skip
        // the update.
        if (count <= 1) {
            return;
        }

        // dynamic points

        for (int i = 0; i < count; i++) {
            var dynPoint    = _dynamicPoints[i];
            var vPos        = (Vector2)dynPoint.position;
            var upPos       = vPos;     // un-pinned position

            // snap y position relative to surface
            _surfacePath.SampleDeep(ref upPos);
            // Only the sampled height is kept; x is restored from the point's own position.
            upPos.x = vPos.x;           // preserve x position

            // smooth
            upPos.y = Mathf.Lerp(upPos.y, vPos.y, _surfaceSmoothness);

            // offset up
            var cPos    = i / (float)(count - 1);
            var width   = curve.Evaluate(cPos);
            upPos.y     += width * _offsetFactor;

            // set new position
            dynPoint.position = upPos;

            // blended points

            var aPoint      = _animatedPoints[i];
            var weight      = aPoint.point.weight;
            var aPos        = (Vector2)aPoint.transform.localPosition;
            var aDelta      = aPos - aPoint.prevPosition;
            aPoint.prevPosition = aPos;

            var blendPoint  = _blendedPoints[i];
            // A weight of 0 leaves the blended point on the surface line, and a weight of 1 adds
            // the animated offset in full.
            upPos += aDelta * weight;

            blendPoint.position = upPos;
        }
    }



    /// <summary>
    /// Tweens the follower influence to (_followerInfluence, 0). The previous tween is killed
    /// first, so a fade-in and a fade-out don't run at once.
    /// </summary>
    private void FadeInFollowerInfluence() {
        var v = new Vector2(_followerInfluence, 0f);

        _followerTarget.tween.KillSafe();
        _followerTarget.tween = DOTween.To(() => _followerTarget.influence,
            x => _followerTarget.influence = x,
            v, _followerInfluenceInDuration);
    }



    private void FadeOutFollowerInfluence() {
        _followerTarget.tween.KillSafe();
        _followerTarget.tween = DOTween.To(() => _followerTarget.influence,
            x => _followerTarget.influence = x,
            kVector2Zero, _followerInfluenceOutDuration);
    }



    /// <summary>
    /// Each frame the root sits at the vehicle position, shifted in x by the range lerped at t =
    /// time/_approachDuration. Halfway through a 2 s approach, t is 0.5. Once relaxed, it invokes
    /// release, fades the camera influence out, and retreats over _retreatDuration. It then clears
    /// _isInProgress, which ends UpdatePointsCoroutine and releases any Wait.
    /// </summary>
    private IEnumerator ApproachCoroutine() {
        FadeInFollowerInfluence();
        
        var time = 0f;

        // approach

        while (!_isRelaxed) {
            var v = _target.position;
            var t = time / _approachDuration;
            var offset = _edgeOffsetRange.LerpClamp(t);
            v.x += offset;

            _transform.position = v;

            var dt = Time.deltaTime;
            time += dt;

            yield return null;
        }
        
        // Release fires when the approach ends, before the retreat starts.
        _onRelease.InvokeSafe();

        FadeOutFollowerInfluence();

        // retreat

        time = 0f;
        while (time < _retreatDuration) {
            var v = _target.position;
            var t = 1 - time / _retreatDuration;
            var offset = _edgeOffsetRange.LerpClamp(t);
            v.x += offset;

            _transform.position = v;

            var dt = Time.deltaTime;
            time += dt;

            yield return null;
        }

        _isInProgress = false;
    }



    /// <summary>
    /// Fires the Hit trigger once, _approachDuration + _hitDelay seconds after Attack (2.5 s with
    /// the default values).
    /// </summary>
    private IEnumerator HitCoroutine() {
        var wait = new WaitForSeconds(_approachDuration + _hitDelay);
        yield return wait;
        _animator.SetTrigger(kHitTriggerHash);
    }



    /// <summary>
    /// Runs until the retreat finishes. The damager is moved to the last blended point so the hit
    /// area stays on the tip.
    /// </summary>
    private IEnumerator UpdatePointsCoroutine() {
        while (_isInProgress) {
            UpdatePoints();

            // set position for damager
            _damagerTransform.position = _lastPointTransform.position;

            yield return null;
        }
    }



    /// <summary>
    /// Sets _isRelaxed after _relaxDelay seconds (2 s by default). That ends the approach loop and
    /// starts the retreat.
    /// </summary>
    private void AnimEvent_OnHit() {
        CoroutineUtility.Invoke(this, () => _isRelaxed = true, _relaxDelay);
    }



    #endregion
}
