/*
 * Turns the grain override on the volume profile on or off from the enabled flag of the group's
 * grain entry.
 */
using UnityEngine.Rendering.PostProcessing;

namespace EffectManagerInternal
{
    public class GrainConfigController : EffectConfigController<Grain>
    {
        public override void Apply(EffectConfigGroup configGroup)
        {
            GrainEffectConfig grain = configGroup.grain;
            _effect.enabled.value = grain.enabled;
        }
    }
}
