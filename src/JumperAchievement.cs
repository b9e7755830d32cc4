/*
 * Grants an achievement when the player passes two obstacles without using a Booster or Propeller,
 * then passes a hill or bridge while driving and not invulnerable. Init skips everything if
 * already achieved; otherwise it starts at Awaiting and subscribes to four static events. The
 * event handlers move _state from Awaiting to Checking to Prepared. A Booster or Propeller use
 * drops it back to Awaiting, and a scene load resets it.
 */
using SC.ConnectionOS;

using UnityEngine;

using DALRITRO.Utilities;

[CreateAssetMenu(menuName = "ScriptableObjects/Achievements/Advanced/Jumper", fileName = "Jumper")]
public class JumperAchievement : BaseSingleAchievement
{
    private State _state = State.Awaiting;

    public override void Init(IAchievementProvider provider)
    {
        base.Init(provider);

        // When already achieved, nothing is subscribed, so no handler ever runs.
        if (_isAchieved)
        {
            return;
        }

        ResetState();

        Subscribe();
    }

    private void Complete()
    {
        _state = State.Complete;

        TriggerInternal();
        // Removing all four handlers means later passes cannot trigger again.
        Unsubscribe();
    }

    private bool CheckVehicleCondition()
    {
        BaseVehicleController vehicle = BaseRaceManager.I.vehicle;
        return vehicle.state == VehicleState.Driving && !vehicle.isInvulnerable;
    }

    private void OnObstaclePass(IObstacle _)
    {
        switch (_state)
        {
            // For example, the first pass goes Awaiting to Checking and the second goes Checking
            // to Prepared; Prepared and Complete stay unchanged.
            case State.Awaiting:
                _state = State.Checking;
                break;
            case State.Checking:
                _state = State.Prepared;
                break;
        }
    }

    private void OnUsualObstaclePass(BaseUsualObstacle obstacle)
    {
        if (_state != State.Prepared)
        {
            return;
        }

        if (obstacle == null)
        {
            return;
        }

        // Other obstacle types leave the state at Prepared.
        if (obstacle.type == UsualObstacleType.Hill || obstacle.type == UsualObstacleType.Bridge)
        {
            if (CheckVehicleCondition())
            {
                Complete();
            }
        }
    }

    private void OnModificatorUse(ModificatorName modificator)
    {
        switch (_state)
        {
            case State.Checking:
            case State.Prepared:
                // Only these two modificators reset progress, and only from Checking or Prepared.
                if (modificator == ModificatorName.Booster || modificator == ModificatorName.Propeller)
                {
                    _state = State.Awaiting;
                }
                break;
        }
    }

    private void OnSceneLoaded(SceneName _)
    {
        ResetState();
    }

    private void Subscribe()
    {
        BaseModificator.onAnyUse += OnModificatorUse;
        BaseObstaclePassInformer.onPass += OnObstaclePass;
        UsualObstaclePassInformer.onPass += OnUsualObstaclePass;
        SceneLoadManager.onSceneLoaded += OnSceneLoaded;
    }

    private void Unsubscribe()
    {
        BaseModificator.onAnyUse -= OnModificatorUse;
        BaseObstaclePassInformer.onPass -= OnObstaclePass;
        UsualObstaclePassInformer.onPass -= OnUsualObstaclePass;
        SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
    }

    private void ResetState()
    {
        _state = State.Awaiting;
    }

    private enum State
    {
        Awaiting,
        Checking,
        Prepared,
        Complete
    }
}
