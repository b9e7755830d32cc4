/*
 * Adds color grading to a profile; Apply switches it on or off and forces high definition range
 * grading every time.
 */
namespace EffectManagerInternal {
  using UnityEngine.Rendering.PostProcessing;

  public class ColorGradingConfigController : EffectConfigController<ColorGrading> {
    public override void Apply(EffectConfigGroup configGroup) {
      var config = configGroup.colorGrading;
      _effect.enabled.value = config.enabled;
      _effect.gradingMode.overrideState = true;
      _effect.gradingMode.value = GradingMode.HighDefinitionRange;
    }
  }
}
