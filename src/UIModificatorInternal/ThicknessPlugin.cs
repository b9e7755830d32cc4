/*
 * Lets DOTween animate the two-value thickness type, a frame and a glow amount, as one tween. The
 * change value is the end minus the start, and a relative end value is the start plus the change.
 * On each update the elapsed time is eased, and both fields are interpolated linearly from the
 * start by that eased fraction before the result goes to the tween's setter. Reset and the
 * two-argument SetFrom do nothing, and the start value is used as given.
 */
namespace UIModificatorInternal
{
    public class ThicknessPlugin : DG.Tweening.Plugins.Core.ABSTweenPlugin<
        BaseUIModificatorController.Thicknesses, BaseUIModificatorController.Thicknesses, DG.Tweening.Plugins.Options.NoOptions>
    {
        public override void Reset(DG.Tweening.Core.TweenerCore<BaseUIModificatorController.Thicknesses, BaseUIModificatorController.Thicknesses, DG.Tweening.Plugins.Options.NoOptions> t) { }

        public override void SetFrom(DG.Tweening.Core.TweenerCore<BaseUIModificatorController.Thicknesses, BaseUIModificatorController.Thicknesses, DG.Tweening.Plugins.Options.NoOptions> t, bool isRelative) { }

        public override BaseUIModificatorController.Thicknesses ConvertToStartValue(DG.Tweening.Core.TweenerCore<BaseUIModificatorController.Thicknesses, BaseUIModificatorController.Thicknesses, DG.Tweening.Plugins.Options.NoOptions> t, BaseUIModificatorController.Thicknesses value) => value;

        /// <summary>
        /// For example, a start of (frame 2, glow 1) and a change of (3, 1) give an end of (5, 2).
        /// </summary>
        public override void SetRelativeEndValue(DG.Tweening.Core.TweenerCore<BaseUIModificatorController.Thicknesses, BaseUIModificatorController.Thicknesses, DG.Tweening.Plugins.Options.NoOptions> t)
        {
            float framesThickness = t.startValue.frame;
            float glowThickness = t.startValue.glow;
            float framesChangeThickness = t.changeValue.frame;
            float glowChangeThickness = t.changeValue.glow;
            float endFramesThickness = framesThickness + framesChangeThickness;
            float endGlowThickness = glowThickness + glowChangeThickness;
            t.endValue = new BaseUIModificatorController.Thicknesses(endFramesThickness, endGlowThickness);
        }

        /// <summary>
        /// For example, a start of (2, 1) and an end of (6, 3) give a change of (4, 2), which
        /// EvaluateAndApply then scales.
        /// </summary>
        public override void SetChangeValue(DG.Tweening.Core.TweenerCore<BaseUIModificatorController.Thicknesses, BaseUIModificatorController.Thicknesses, DG.Tweening.Plugins.Options.NoOptions> t)
        {
            float framesThickness = t.startValue.frame;
            float glowThickness = t.startValue.glow;
            float endFramesThickness = t.endValue.frame;
            float endGlowThickness = t.endValue.glow;
            float changeFramesThickness = endFramesThickness - framesThickness;
            float changeGlowThickness = endGlowThickness - glowThickness;
            t.changeValue = new BaseUIModificatorController.Thicknesses(changeFramesThickness, changeGlowThickness);
        }

        /// <summary>
        /// Speed-based tweens get the units-per-second value itself as their duration, not a length
        /// derived from the change.
        /// </summary>
        public override float GetSpeedBasedDuration(DG.Tweening.Plugins.Options.NoOptions options, float unitsXSecond, BaseUIModificatorController.Thicknesses changeValue) => unitsXSecond;

        public override void EvaluateAndApply(DG.Tweening.Plugins.Options.NoOptions options, DG.Tweening.Tween t, bool isRelative, DG.Tweening.Core.DOGetter<BaseUIModificatorController.Thicknesses> getter, DG.Tweening.Core.DOSetter<BaseUIModificatorController.Thicknesses> setter, float elapsed, BaseUIModificatorController.Thicknesses startValue, BaseUIModificatorController.Thicknesses changeValue, float duration, bool usingInversePosition, DG.Tweening.Core.Enums.UpdateNotice updateNotice)
        {
            // Eased fraction of elapsed over duration, taken from the tween's ease settings;
            // overshooting eases can give values outside 0 to 1.
            float t0 = DG.Tweening.Core.Easing.EaseManager.Evaluate(t, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod);
            float framesThickness = startValue.frame;
            float glowThickness = startValue.glow;
            float framesChangeThickness = changeValue.frame;
            float glowChangeThickness = changeValue.glow;
            // With a start of (2, 1), a change of (4, 2) and an eased fraction of 0.25, this
            // yields (3, 1.5).
            framesThickness += framesChangeThickness * t0;
            glowThickness += glowChangeThickness * t0;
            startValue.frame = framesThickness;
            startValue.glow = glowThickness;
            setter.Invoke(startValue);
        }

        public override void SetFrom(DG.Tweening.Core.TweenerCore<BaseUIModificatorController.Thicknesses, BaseUIModificatorController.Thicknesses, DG.Tweening.Plugins.Options.NoOptions> t, BaseUIModificatorController.Thicknesses fromValue, bool setImmediately)
        {
            // Stores the from value as the start; with setImmediately the target receives it now
            // instead of on the first update.
            t.startValue = fromValue;
            if (setImmediately)
            {
                t.setter.Invoke(fromValue);
            }
        }
    }
}
