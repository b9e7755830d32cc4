/*
 * A tongue that rises at a point offset in x from the vehicle. Attack picks the normal or assisted
 * offset from the assistance manager and samples the surface path there. It then sets the
 * animator's IsAssisted flag and Attack trigger and enables the damager. The attack stays in
 * progress until AnimEvent_OnHide clears _isInProgress and invokes the release callback. Cancel
 * only fires the Cancel trigger and disables the damager.
 */
using System;
using UnityEngine;
using DALRITRO.Utilities;



public class GiantPierceTongue : GiantBaseTongue {



    #region Static Fields



    private static readonly int kAttackTriggerHash      = Animator.StringToHash("Attack");
    private static readonly int kCancelTriggerHash      = Animator.StringToHash("Cancel");
    private static readonly int kIsAssistedBoolHash     = Animator.StringToHash("IsAssisted");

    #endregion



    #region Fields



    [SerializeField]                        private Animator    _animator;

    [Tooltip("Must be in sync with hide delay (animator transition)")]
    [SerializeField]                        private float       _vehicleNormalOffset    = 1.5f;
    [Tooltip("Must be in sync with hide delay (animator transition)")]
    [SerializeField]                        private float       _vehicleAssistedOffset  = 2.2f;
    [SerializeField]                        private float       _attackDelay            = 1f;
    
    private AssistanceManager   _assistanceManager;

    private BasePathGenerator   _surfacePath;
    private WaitForSeconds      _attackWait;

    #endregion



    #region Properties



    /// <summary>
    /// Built once in Init from _attackDelay, so changing _attackDelay after Init doesn't change
    /// this wait.
    /// </summary>
    public WaitForSeconds attackWait { get { return _attackWait; } }



    #endregion



    #region API



    public override void Init(Action onRelease) {
        base.Init(onRelease);

		var rm 				    = BaseRaceManager.I;
		_assistanceManager      = AssistanceManager.I;
		_surfacePath		    = rm.worldBuilder.surfacePathGenerator;
        _attackWait             = new WaitForSeconds(_attackDelay);
    }



    /// <summary>
    /// Example: with the vehicle at x = 10 and assistance required, the tongue goes to x = 12.2
    /// with the default offsets before SampleDeep adjusts it to the surface path.
    /// </summary>
    public void Attack() {
        var v = (Vector2)_vehicleTransform.position;

        // check for assistance state
        var isAssisted = _assistanceManager.isAssistanceRequired;

        var offset = isAssisted ? _vehicleAssistedOffset : _vehicleNormalOffset;
        v.x += offset;

        _surfacePath.SampleDeep(ref v);

        _transform.position = v;
        _animator.SetBool(kIsAssistedBoolHash, isAssisted);
        _animator.SetTrigger(kAttackTriggerHash);
        
        _damager.state = true;
        
        _isInProgress = true;
        _hasMissed = true;
    }



    /// <summary>
    /// Does nothing unless an attack is running. _isInProgress stays true until AnimEvent_OnHide.
    /// </summary>
    public override void Cancel() {
        if (_isInProgress) {
            _animator.SetTrigger(kCancelTriggerHash);
            _damager.state = false;
            _hasMissed = false;
        }
    }



    /// <summary>
    /// Clears the flag before invoking release, so any Wait has already ended when the callback
    /// runs.
    /// </summary>
    private void AnimEvent_OnHide() {
        _isInProgress = false;
        _onRelease.InvokeSafe();
    }



    #endregion
}
