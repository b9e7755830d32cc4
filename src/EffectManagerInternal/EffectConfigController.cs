namespace EffectManagerInternal {
  using DALRITRO.Utilities;
  using UnityEngine;
  using UnityEngine.Rendering.PostProcessing;

  public abstract class EffectConfigController {
    public abstract void Init(PostProcessProfile profile);

    public abstract void Apply(EffectConfigGroup configGroup);
  }

  public abstract class EffectConfigController<E> : EffectConfigController where E : PostProcessEffectSettings {
    public override void Init(PostProcessProfile profile) {
      _effect = profile.AddSettings<E>();
    }

    protected E _effect;
  }

  public class BloomConfigController : EffectConfigController<Bloom> {
    public override void Init(PostProcessProfile profile) {
      base.Init(profile);
      // Overriding fastMode makes the profile use the value set in Apply instead of the default.
      _effect.fastMode.overrideState = true;
    }

    public override void Apply(EffectConfigGroup configGroup) {
      var config = configGroup.bloom;
      _effect.enabled.value = config.enabled;
      _effect.fastMode.value = config.fast;
    }
  }

  public class ChromaticAberrationConfigController : EffectConfigController<ChromaticAberration> {
    public override void Init(PostProcessProfile profile) {
      base.Init(profile);
      _effect.fastMode.overrideState = true;
    }

    public override void Apply(EffectConfigGroup configGroup) {
      var config = configGroup.chromaticAberration;
      _effect.enabled.value = config.enabled;
      _effect.fastMode.value = config.fast;
    }
  }

  public class ChromaticShiftConfigController : EffectConfigController<PostProcessing.ChromaticShift> {
    public override void Init(PostProcessProfile profile) {
      base.Init(profile);
      _effect.fastMode.overrideState = true;
    }

    public override void Apply(EffectConfigGroup configGroup) {
      // Reads the chromatic aberration config, so this effect follows the same on/off and fast
      // settings as ChromaticAberration.
      var config = configGroup.chromaticAberration;
      _effect.enabled.value = config.enabled;
      _effect.fastMode.value = config.fast;
    }
  }

  public class ColorGradingConfigController : EffectConfigController<ColorGrading> {
    public override void Apply(EffectConfigGroup configGroup) {
      var config = configGroup.colorGrading;
      _effect.enabled.value = config.enabled;
      // Grading mode is forced to HDR every time Apply runs, because this controller does not
      // override Init.
      _effect.gradingMode.overrideState = true;
      _effect.gradingMode.value = GradingMode.HighDefinitionRange;
    }
  }
}
