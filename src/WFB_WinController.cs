/// <summary>
/// Once the last marker (index total − 1) is passed, sends the crow boss away and starts the win
/// sequence; Init stores the boss, prepares the base and subscribes to the static pass event, which
/// OnDestroy removes.
/// </summary>
public class WFB_WinController : BossWinController
{
    private WFB.CrowBossController _crowBoss;

    private void OnDestroy()
    {
        Unsubscribe();
    }

    public void Init(WFB.CrowBossController crowBoss)
    {
        _crowBoss = crowBoss;

        InitInternal();
        Subscribe();
    }

    private void OnMarkerPass(int index, int total, float actualDistance)
    {
        if (index == total - 1)
        {
            _crowBoss.Leave();
            Run();
        }
    }

    private void Subscribe()
    {
        BaseDistanceMarker.onPass += OnMarkerPass;
    }

    private void Unsubscribe()
    {
        BaseDistanceMarker.onPass -= OnMarkerPass;
    }
}
