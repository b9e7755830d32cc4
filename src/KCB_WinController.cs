/*
 * Ends the boss encounter. After Init, each distance-marker pass is checked, and passing the last
 * marker tells the boss to leave and starts the base class's win run. The static subscription is
 * removed in OnDestroy.
 */
using UnityEngine;



public class KCB_WinController : BossWinController {



    #region Fields



    private GiantBoss _boss;

    #endregion



    #region Unity lifecycle



    private void OnDestroy() {
        // onPass is a static event, so without this the destroyed controller would stay referenced
        // and keep receiving passes.
        Unsubscribe();
    }



    #endregion



    #region API



    public void Init(GiantBoss boss) {
        _boss = boss;

        InitInternal();
        Subscribe();
    }



    #endregion



    #region Private Methods



    private void OnMarkerPass(int index, int total, float actualDistance) {
        // Worked example with 5 markers: only passing index 4 triggers the win, and earlier
        // markers do nothing.
        if (index == (total - 1) )  {
            _boss.Leave();
            Run();
        }
    }



    private void Subscribe() {
        BaseDistanceMarker.onPass += OnMarkerPass;
    }



    private void Unsubscribe() {
        BaseDistanceMarker.onPass -= OnMarkerPass;
    }



    #endregion
}
