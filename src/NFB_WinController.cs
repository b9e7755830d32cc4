/// <summary>
/// Starts the win sequence when the last distance marker (index total − 1) is passed; Init prepares
/// the base and subscribes to the static pass event, and OnDestroy removes the handler.
/// </summary>
public class NFB_WinController : BossWinController
{
    private void OnDestroy()
    {
        Unsubscribe();
    }

    public void Init()
    {
        InitInternal();
        Subscribe();
    }

    private void OnMarkerPass(int index, int total, float actualDistance)
    {
        if (index == total - 1)
        {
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
