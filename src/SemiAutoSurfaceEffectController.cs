/// <summary>
/// Surface effect controller that uses plain base effects; each enable replays particles for every
/// effect that still counts contacts.
/// </summary>
public class SemiAutoSurfaceEffectController : BaseSurfaceEffectController<SemiAutoSurfaceEffectController.Effect, SemiAutoSurfaceEffectController>
{
    public override Effect CreateEffect(UnityEngine.GameObject effectObject)
    {
        return new Effect(effectObject, this);
    }

    public class Effect : BaseEffect<SemiAutoSurfaceEffectController>
    {
        public Effect(UnityEngine.GameObject gameObject, SemiAutoSurfaceEffectController controller) : base(gameObject, controller) { }
    }

    private void OnEnable()
    {
        // The effect list exists only after Link has run.
        TryPlayEffects();
    }
}
