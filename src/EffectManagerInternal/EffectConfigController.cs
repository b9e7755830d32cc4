/*
 * Common base: Init adds an effect to a profile, and Apply then copies a settings group into it.
 */
namespace EffectManagerInternal {
  using DALRITRO.Utilities;
  using UnityEngine;
  using UnityEngine.Rendering.PostProcessing;

  public abstract class EffectConfigController {
    public abstract void Init(PostProcessProfile profile);

    public abstract void Apply(EffectConfigGroup configGroup);
  }
}
