using DG.Tweening;

/// <summary>
/// The ring's tween: drives the indicator value from where it is to the target.
/// </summary>
public partial class GuanoIndicator
{
    /// <summary>
    /// Starts from the current value, so a drain begun mid-fill goes down from that point.
    /// </summary>
    private Tween TweenIndicatorValue(float target, float duration, TweenCallback onComplete)
    {
        return DOTween.To(GetIndicatorValue, UpdateIndicatorValue, target, duration).OnComplete(onComplete);
    }
}
