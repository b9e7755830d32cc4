/*
 * Rain powerup. When taken, it plays a sound and the Use animation, raises onStateChange(true),
 * and starts rain through the race manager's weather controller kRainDelay seconds later. A
 * paused, reusable tween then waits for the preset duration and calls Stop, which ends the rain
 * and raises onStateChange(false). A static flag marks rain in use, and while it is set every
 * RainyPowerup reports a probability factor of zero.
 */
using UnityEngine;
using DALRITRO.Utilities;
using DG.Tweening;

public class RainyPowerup : CatchablePowerup
{
    public static event System.Action<bool> onStateChange;

    private const float kRainDelay = 1.3f;

    private static readonly int kUseTriggerHash = Animator.StringToHash("Use");

    [SerializeField] private GameObject _drumGameObject;
    [SerializeField] private Animator _animator;
    [SerializeField] private RainyPowerupPreset _preset;
    [SerializeField] private AudioSource _audio;

    /// <summary>
    /// Static, so the flag is shared by all instances: one powerup in use zeroes the factor for all
    /// of them.
    /// </summary>
    private static bool _isBeingUsed = false;    
    private DG.Tweening.Tween _stopTween;

    public override float probabilityFactor
    {
        // The factor is 0 while any rainy powerup is in use and 1 otherwise.
        get { return _isBeingUsed ? 0f : 1f; }
    }

    protected override void SetBasePreset()
    {
        _basePreset = _preset;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Cleared on destroy so that a destroyed powerup cannot leave the shared flag stuck at
        // true.
        _isBeingUsed = false;
        _stopTween.KillSafe(false);
    }

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        // Created once per instance, with auto-kill off and paused, so Restart can replay it on
        // every use. The duration is read only at this point.
        _stopTween = TweenUtility.DelayedCall(Stop, _preset.duration);
        _stopTween.SetAutoKill(false);
        _stopTween.Pause();    
    }

    public override void OnPop()
    {
        base.OnPop();
        _drumGameObject.SetActive(true);
    }

    public override void OnPush()
    {
        base.OnPush();
        _drumGameObject.SetActive(false);
    }

    protected override bool OnTake(BaseCollectableTaker taker)
    {
        _isBeingUsed = true;
        
        _audio.Play();         
        _animator.SetTrigger(kUseTriggerHash);        
        
        onStateChange.InvokeSafe(true);
        // The state event fires at once, but rain begins only after the 1.3 s delay.
        this.Invoke(BeginRain, kRainDelay);

        return true;
    }

    private void Stop()
    {
        _isBeingUsed = false;
        onStateChange.InvokeSafe(false);
        
        EndRain();        
    }

    private void BeginRain()
    {
        UnitySemiSingleton<BaseRaceManager>.I.weatherController.Begin(Weather.WeatherType.Rain);
        // The countdown starts when rain begins. With the default 10 s duration, rain ends 11.3 s
        // after the take.
        _stopTween.Restart();
    }

    private void EndRain()
    {
        UnitySemiSingleton<BaseRaceManager>.I.weatherController.End(Weather.WeatherType.Rain);
    }

    #region TEST
    
    /// <summary>
    /// Inspector button at runtime that starts rain and the stop countdown without taking the
    /// powerup.
    /// </summary>
    [BitStrap.Button(BitStrap.ExecutionMode.Runtime)]
    private void TestRain()
    {
        BeginRain();
    }

    #endregion
}
