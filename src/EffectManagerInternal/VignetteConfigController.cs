/*
 * Turns the vignette override on the volume profile on or off from the enabled flag of the group's
 * vignette entry.
 */
using UnityEngine.Rendering.PostProcessing;

namespace EffectManagerInternal
{
    public class VignetteConfigController : EffectConfigController<Vignette>
    {
        public override void Apply(EffectConfigGroup configGroup)
        {
            VignetteEffectConfig vignette = configGroup.vignette;
            _effect.enabled.value = vignette.enabled;
        }
    }
}
