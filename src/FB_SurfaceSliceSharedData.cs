using UnityEngine;

/// <summary>
/// Ground state shared by the final boss's surface slices: whether a ground change switches at
/// once or blends. Init puts it back to Instant at the start of each fight, since the asset outlives
/// a scene.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Race/Special/FB_SurfaceSliceSharedData", fileName = "FB_SurfaceSliceSharedData")]
public class FB_SurfaceSliceSharedData : ScriptableObject
{
    public enum Mode
    {
        Instant,
        Smooth
    }

    [System.NonSerialized]
    public Mode mode = Mode.Instant;

    /// <summary>
    /// Span of a smooth change: it starts at startMoment and is complete at endMoment.
    /// </summary>
    public float startMoment { get; private set; }
    public float endMoment { get; private set; }

    public void Init()
    {
        this.mode = Mode.Instant;
    }

    public void SetMoments(float moment, float length)
    {
        this.startMoment = moment;
        this.endMoment = moment + length;
    }
}
