/*
 * Drives a custom chromatic shift effect from the group's chromatic aberration settings, so both
 * effects follow the same on and fast flags.
 */
namespace EffectManagerInternal {
  using UnityEngine.Rendering.PostProcessing;

  public class ChromaticShiftConfigController : EffectConfigController<PostProcessing.ChromaticShift> {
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
}
