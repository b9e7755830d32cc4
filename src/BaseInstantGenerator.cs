/*
 * Spawns directly from Next once the scheduled moment is reached, and Spawn's result decides
 * whether the same data is retried. Spawning happens only while the component is enabled, some
 * config can generate and the state points leave the generator on.
 */
using DALRITRO.Utilities;
using UnityEngine;

public abstract class BaseInstantGenerator<F, U, C, K> :
    BaseGenerator<F, U, C, K>
    where F : Poolable<F>
    where U : BasePoolableGeneratableConfig<F>
    where C : BasePoolableGeneratableConfigList<F, U>
{
    protected K _keptData;

    protected override void Tack(float moment)
    {
        UpdateStateToggling(moment);
        if (isActiveAndEnabled && _canGenerate && _state)
        {
            if (moment >= _nextMoment)
            {
                K data = NextData();
                SpawnState state = Spawn(data, _nextMoment);
                HandleSpawnState(state, data);
            }
        }
        else
        {
            // While paused, the schedule is pulled forward to now, so spawning resumes at once
            // instead of firing on every tick until it catches up.
            if (_nextMoment < moment)
            {
                _nextMoment = moment;
            }
        }
    }

    protected virtual K NextData()
    {
        K data;
        switch (_prevState)
        {
            // After a Keep result the held data is retried instead of drawing a new item.
            case SpawnState.Keep:
                data = _keptData;
                break;
            default:
                data = Next();
                break;
        }
        return data;
    }

    protected virtual void HandleSpawnState(SpawnState state, K data)
    {
        switch (state)
        {
            case SpawnState.Ok:
                SetNextMoment();
                break;
            case SpawnState.Keep:
                _keptData = data;
                break;
            case SpawnState.Drop:
                SetNextMoment();
                break;
            case SpawnState.Replace:
                // Replace leaves the moment unchanged, so a fresh item is drawn and tried on the
                // next tick.
                break;
        }

        _prevState = state;
    }
}
