/// <summary>
/// Crash fires the Crash animator trigger only when ready and active.
/// </summary>
public class GhostSidecarController : BaseWheelSidecarController
{
    public override void Crash()
    {
        if (isReady && isActiveAndEnabled)
        {
            _animator.SetTrigger(kCrashTriggerHash);
        }
    }
}
