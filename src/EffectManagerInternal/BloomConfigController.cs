/*
 * Adds bloom to a profile and copies a group's bloom on and fast flags into it.
 */
namespace EffectManagerInternal {
  using UnityEngine.Rendering.PostProcessing;

  public class BloomConfigController : EffectConfigController<Bloom> {
    public override void Init(PostProcessProfile profile) {
      base.Init(profile);
      // Set once here, so the fast mode values that Apply writes later take effect.
      _effect.fastMode.overrideState = true;
    }

    public override void Apply(EffectConfigGroup configGroup) {
      var config = configGroup.bloom;
      _effect.enabled.value = config.enabled;
      _effect.fastMode.value = config.fast;
    }
  }
}
