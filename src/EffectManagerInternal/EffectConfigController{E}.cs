/*
 * Keeps the effect settings that Init adds to the profile, so that subclasses can change them in
 * Apply.
 */
namespace EffectManagerInternal {
  using UnityEngine.Rendering.PostProcessing;

  public abstract class EffectConfigController<E> : EffectConfigController where E : PostProcessEffectSettings {
    public override void Init(PostProcessProfile profile) {
      _effect = profile.AddSettings<E>();
    }

    protected E _effect;
  }
}
