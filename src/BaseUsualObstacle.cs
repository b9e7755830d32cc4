/*
 * Usual obstacles may always generate. They report passes through UsualObstaclePassInformer, which
 * also forwards each pass to the general informer.
 */
using DALRITRO.Utilities;

public static class UsualObstaclePassInformer
{
    public static event System.Action<BaseUsualObstacle> onPass;

    public static void InformOnPass(BaseUsualObstacle obstacle)
    {
        // General listeners are told before usual-only listeners.
        BaseObstaclePassInformer.InformOnPass(obstacle);
        onPass.InvokeSafe(obstacle);
    }
}

public abstract class BaseUsualObstacle : BaseObstacle
{
    protected UsualObstaclePassState _passState;

    public abstract UsualObstacleType type { get; }

    public UsualObstaclePassState passState { get { return _passState; } }

    public override bool canGenerate { get { return (true); } }

    protected BaseUsualObstacle()
    {
        _category = ObstacleCategory.Usual;
    }

    public override void OnPop()
    {
        base.OnPop();
        // Reset on every pop so a reused instance starts again at Success rather than keeping its
        // last pass state.
        _passState = UsualObstaclePassState.Success;
    }

    public override void OnPassTrigger(ObstaclePassTriggerState state)
    {
        if (ObstaclePassTriggerState.Exit == state)
        {
            UsualObstaclePassInformer.InformOnPass(this);
        }
    }
}
