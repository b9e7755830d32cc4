/*
 * Extension that lets a UIEclipse fade by handing itself to the preset.
 */
using DG.Tweening;

public static class EclipseHelper
{
    public static void Fade(this UIEclipse eclipse, EclipsePreset preset, TweenCallback onComplete = null)
    {
        preset.Fade(eclipse, onComplete);
    }
}
