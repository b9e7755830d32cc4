/*
 * Adds chromatic aberration to a profile and copies the group's matching on and fast flags into
 * it. Init must run before Apply.
 */
namespace EffectManagerInternal {
  using UnityEngine.Rendering.PostProcessing;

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
}
