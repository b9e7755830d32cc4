/*
 * Ends the bear boss race. Once Init has stored the boss and subscribed to the static marker-pass
 * event, passing the last marker (index total − 1, e.g. 4 of 5) makes the boss leave and starts
 * the base win sequence via Run.
 */
using UnityEngine;

public class GFB_WinController : BossWinController
{
    private GFB_BearBoss _boss;

    private void OnDestroy()
    {
        // The pass event is static, so the handler has to be removed here or it would stay
        // attached after this object is gone.
        Unsubscribe();
    }

    public void Init(GFB_BearBoss boss)
    {
        _boss = boss;

        InitInternal();
        Subscribe();
    }

    private void OnMarkerPass(int index, int total, float actualDistance)
    {
        if (index == total - 1)
        {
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
