/*
 * Ends the boss race at the last distance marker: on that pass it sends the boss away and runs the
 * base win flow. It listens through a static marker event, so it unsubscribes on destroy.
 */
using Race;
using UnityEngine;

public class STB_WinController : BossWinController
{
    private STB_TornaBoss _boss = null;

    private void OnDestroy()
    {
        Unsubscribe();
    }

    public void Init(STB_TornaBoss boss)
    {
        _boss = boss;

        InitInternal();
        Subscribe();
    }

    private void OnMarkerPass(int index, int total, float actualDistance)
    {
        // Indexes are zero based, so with total 5 this fires on index 4.
        if (index == total - 1) {
            _boss.Leave();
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
