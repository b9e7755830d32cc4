/*
 * Idle state behaviour with two timers that advance each frame: one flips the Alter bool after a
 * random idle time, and the other rolls for a Blink trigger at a fixed interval.
 */
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Idle behaviour with intersection of two textures.
/// Switch "Alter" boolean pararmeter and set blink trigger.
/// </summary>
public class SWE_WitchDoctorIdleSMB : StateMachineBehaviour
  {
    private static readonly int kBlinkTriggerHash = Animator.StringToHash("Blink");
    private static readonly int kSwitchBoolHash = Animator.StringToHash("Alter");

    [SerializeField, Tooltip("0,5 means 50%")]
    private float _blinkProbability = 0.3f;

    [SerializeField, Tooltip("5 means one time in 5 seconds with some blink probability")]
    private float _blinkInterval = 3f;

    [SerializeField, Tooltip("Time range for shortest and longest time being in Idle before idle switch")]
    private Vector2 _idleTimeRange = new Vector2(5f, 10f);

    /// <summary>
    /// Chosen on each state entry from _idleTimeRange; the two timers below reset only when they
    /// fire, not on entry.
    /// </summary>
    private float _idleTime;
    private float _blinkTime;

    private float _switchTime;

    private float _deltaTime;

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateUpdate(animator, stateInfo, layerIndex);
        _deltaTime = Time.deltaTime;

        _blinkTime += _deltaTime;
        _switchTime += _deltaTime;

        // For example, with an _idleTime of 7 the bool flips on the first frame past 7 seconds,
        // and the timer restarts from 0 to wait another 7 before it flips back.
        if(_switchTime > _idleTime)
        {
            _switchTime = 0f;
            Switch(animator);
        }
        // With the defaults, a roll every 3 seconds passes _blinkProbability 0.3 to
        // RandomUtility.GetLucky to decide whether to blink.
        if(_blinkTime > _blinkInterval)
        {
            _blinkTime = 0f;
            if(RandomUtility.GetLucky(_blinkProbability))
            {
                animator.SetTrigger(kBlinkTriggerHash);
            }
        }
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnStateEnter(animator, stateInfo, layerIndex);
        _idleTime = Random.Range(_idleTimeRange.x, _idleTimeRange.y);
    }

    private void Switch(Animator animator)
    {
        bool switchBool = animator.GetBool(kSwitchBoolHash);
        animator.SetBool(kSwitchBoolHash, !switchBool);
    }
}
