/*
 * Spawns from a ring buffer of items prepared ahead by Next, keeping it full so upcoming items are
 * known in advance. Each due tick tries the front item. Ok and Drop pop it and advance the
 * schedule, Replace pops it without advancing, and any other result leaves it at the front for the
 * next tick. Init must run before ticking, since it creates the queue.
 */
using DALRITRO.Collections;
using UnityEngine;

public abstract class BaseQueuedGenerator<F, U, C, K> :
    BaseGenerator<F, U, C, K>
    where F : PoolRecyclable<F>
    where U : BasePoolRecyclableGeneratableConfig<F>
    where C : BasePoolRecyclableGeneratableConfigList<F, U>
{
    private const int kDefaultQueueCapacity = 8;
    [SerializeField]
    protected int _queueCapacity = kDefaultQueueCapacity;

    protected RingBuffer<K> _queue;
    protected int _lastId = -1;

    protected override void Tack(float moment)
    {
        // Unlike the instant generator, this one checks neither state points nor probabilities;
        // only the component's active state stops spawning.
        if (!isActiveAndEnabled) { return; }
        if (_queue.count > 0)
        {
            if (moment >= _nextMoment)
            {
                K data = _queue.PeekFront();
                SpawnState state = Spawn(data, _nextMoment);
                HandleSpawnState(state);
            }
        }
        else
        {
            // An empty queue is refilled, and spawning waits for the next tick.
            FillQueue();
        }
    }

    public override void Init()
    {
        base.Init();
        InitQueue();
    }

    protected void InitQueue()
    {
        _queue = new RingBuffer<K>(_queueCapacity);
    }

    protected void FillQueue()
    {
        if (!enabled) { return; }
        // Fills to capacity, 8 by default, calling Next once per free slot.
        while (_queue.count < _queue.capacity)
        {
            PushNext();
        }
    }

    protected void PopQueue()
    {
        _queue.PopFront();
    }

    protected virtual void PushNext()
    {
        _queue.PushBack(Next());
    }

    protected virtual void HandleSpawnState(SpawnState state)
    {
        switch (state)
        {
            case SpawnState.Ok:
                PopQueue();
                SetNextMoment();
                FillQueue();
                break;
            case SpawnState.Replace:
                PopQueue();
                FillQueue();
                break;
            case SpawnState.Drop:
                PopQueue();
                SetNextMoment();
                FillQueue();
                break;
        }

        _prevState = state;
    }
}
