/*
 * Drives surface particle effects that start on their own. Each Effect plays its particles when a
 * contact enters and stops them on exit once its contact counter has fallen to zero. Setting the
 * controller active calls TryPlayEffects. CreateEffect is the factory the generic base uses to
 * wrap each effect object in an Effect bound to this controller.
 */
using UnityEngine;


public class AutoSurfaceEffectController : BaseSurfaceEffectController<AutoSurfaceEffectController.Effect, AutoSurfaceEffectController>
{
    public class Effect : BaseEffect<AutoSurfaceEffectController>
    {
        public Effect(GameObject gameObject, AutoSurfaceEffectController controller) : base(gameObject, controller)
        {
        }

        public override void OnEnter()
        {
            base.OnEnter();
            PlayParticles();
        }

        public override void OnExit()
        {
            base.OnExit();

            // Particles keep playing while other contacts are still counted, and stop only when
            // the counter is zero or below.
            if (_contactCounter <= 0)
            {
                StopParticles();
            }
        }
    }

    public override bool isActive
    {
        set
        {
            base.isActive = value;

            // _isActive is read after the base setter has run, so effects are tried only when the
            // controller ends up active; setting false adds nothing here.
            if (_isActive)
            {
                TryPlayEffects();
            }
        }
    }

    public override AutoSurfaceEffectController.Effect CreateEffect(GameObject effectObject)
    {
        return new Effect(effectObject, this);
    }
}
