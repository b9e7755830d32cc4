/*
 * A tongue that comes in from the camera's left edge. Init builds a follower target anchored to
 * that edge and offset by _followerOffset. It also hooks the animator's enter/exit behaviour so
 * that the exit callback ends the attack. Attack triggers Wave, starts the approach and a timed
 * Spank trigger, and schedules the release callback after _releaseDelay. The approach tracks the
 * left anchor shifted by the edge-offset range and follows the surface height with smoothing while
 * _isInProgress holds. The spank animation event shakes the camera.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using WunderCameraExtra;
using DALRITRO.Utilities;
using Range = FloatRange;



public class GiantSpankTongue : GiantBaseTongue {



    #region Order



    #region Inspector Fields



    [SerializeField]
    private Animator                    _animator;

    [SerializeField]
    private float                       _releaseDelay;

    [SerializeField]
    private WunderCameraShakerPreset    _shakerPreset;

    [SerializeField]
    private Range                       _edgeOffsetRange                = new Range(-2.5f, -1.1f);

    /// <summary>
    /// Once the tongue is moving, this is the share of the previous height kept each frame. 0 snaps
    /// straight to the surface; 0.8 keeps 80% of the last height.
    /// </summary>
    [SerializeField]
    private float                       _heightSmooth                   = 0.8f;

    [SerializeField]
    private float                       _approachDuration               = 2f;

    [SerializeField]
    private float                       _spankDelay                     = 0.5f;

    /// <summary>
    /// X offset of the camera follower target from the left anchor.
    /// </summary>
    [SerializeField]
    private float                       _followerOffset                 = 4f;

    [SerializeField]
    private float                       _followerInfluence              = 1f;

    [SerializeField]
    private float                       _followerInfluenceInDuration    = 0.5f;

    [SerializeField]
    private float                       _followerInfluenceOutDuration   = 0.5f;

    #endregion



    #region Fields



    private WunderCameraAnchors         _anchors;
    private WunderCameraShaker          _shaker;
    private BasePathGenerator           _surfacePath;
    private BaseFollowerTarget          _followerTarget;

    #endregion



    #region Static Fields



    private static readonly Vector2     kVector2Zero        = Vector2.zero;
    private static readonly int         kWaveTriggerHash    = Animator.StringToHash("Wave");
    private static readonly int         kSpankTriggerHash   = Animator.StringToHash("Spank");

    #endregion



    #endregion



    #region Unity lifecycle



    public override void Init(System.Action onRelease) {
        base.Init(onRelease);
        var rm                          = BaseRaceManager.I;
        var camera                      = rm.camera;
        _anchors                        = camera.anchors;
        _shaker                         = camera.shaker;
        _surfacePath                    = rm.worldBuilder.surfacePathGenerator;
        // Unlike the crawl tongue, this target is anchored to the camera, not to this transform.
        _followerTarget                 = new AnchorFollowerTarget(camera, WunderCamera.Anchor.Left, Vector2.zero, new Vector3(_followerOffset, 0f, 0f));
        camera.follower.AddTarget(_followerTarget);

        InitAnimator();
    }



    #endregion



    #region API



    /// <summary>
    /// Release is scheduled on its own timer from _releaseDelay, separately from the spank.
    /// </summary>
    public void Attack() {
        // _hasMissed starts true; only a damager hit or Cancel clears it.
        _hasMissed      = true;
        _isInProgress   = true;
        _damager.state  = true;

        _animator.SetTrigger(kWaveTriggerHash);
        StartCoroutine(ApproachCoroutine());
        StartCoroutine(SpankCoroutine());

        CoroutineUtility.Invoke(this, _onRelease, _releaseDelay);
    }



    /// <summary>
    /// Clearing _isInProgress stops the approach loop on its next frame, which then fades the
    /// camera influence out. SpankCoroutine is not stopped by this.
    /// </summary>
    public override void Cancel() {
        if (_isInProgress) {
            _isInProgress   = false;
            _damager.state  = false;
            _hasMissed      = false;
        }
    }



    #endregion



    #region Private Methods



    /// <summary>
    /// If the animator has an EnterExitStateAnimatorBehaviour, its exit callback clears
    /// _isInProgress. Without one, only Cancel ends the approach.
    /// </summary>
    private void InitAnimator() {
        var eb = _animator.GetBehaviour<EnterExitStateAnimatorBehaviour>();
        if (eb != null) {
            eb.Init(null, () => _isInProgress = false);
        }
    }



    /// <summary>
    /// On the first frame (time 0), the tongue takes the surface height directly. After that, with
    /// _heightSmooth at 0.8, a surface at y = 2 and a previous y of 3 give 2.8.
    /// </summary>
    private IEnumerator ApproachCoroutine() {
        FadeInFollowerInfluence();
        
        var time = 0f;

        while (_isInProgress) {
            var v       = _anchors[WunderCamera.Anchor.Left];
            var t       = time / _approachDuration;
            var offset  = _edgeOffsetRange.LerpClamp(t);
            v.x += offset;

            var upV = (Vector2)v;
            _surfacePath.SampleDeep(ref upV);

            // smooth out vertical movement if already moving
            if (time > 0.01f) {
                var prevV = _transform.position;

                v.y = Mathf.Lerp(upV.y, prevV.y, _heightSmooth);
            } else {
                v.y = upV.y;
            }

            _transform.position = v;

            var dt = Time.deltaTime;
            time += dt;

            yield return null;
        }

        FadeOutFollowerInfluence();
    }



    /// <summary>
    /// Fires the Spank trigger _approachDuration + _spankDelay seconds after Attack (2.5 s with the
    /// default values).
    /// </summary>
    private IEnumerator SpankCoroutine() {
        var wait = new WaitForSeconds(_approachDuration + _spankDelay);
        yield return wait;
        _animator.SetTrigger(kSpankTriggerHash);
    }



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



    private void AnimEvent_OnSpank() {
        _shaker.Shake(_shakerPreset, false);
    }



    #endregion
}
