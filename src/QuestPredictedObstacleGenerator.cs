/*
 * Extends an obstacle generator so that one quest obstacle of type Q is spawned only after the
 * vehicle has passed the right number of obstacles. After every push, PushNext checks whether the
 * quest sits at _requiredQuestIndex in the queue; the first match fixes the needed pass count and
 * raises onQuestQueued. Spawn then holds the quest until that count is reached while driving,
 * spawns it once, and treats any later turn as missed. Picks are also weighted so the quest never
 * follows a suppressing obstacle, and a loser fail close to the count tries to spawn the quest
 * early.
 */
using DALRITRO.Utilities;

using System.Collections.Generic;

using UnityEngine;

public abstract class QuestPredictedObstacleGenerator < Q > : ObstacleGenerator
    where Q : BaseQuestObstacle
{
    public System.Action onQuestQueued;

    public System.Action onQuestSpawned;

    #region Exposed To Inspector

    /// <summary>
    /// Queue position where the quest must appear to count as queued.
    /// </summary>
    [SerializeField]
    private int _requiredQuestIndex = 1;

    [SerializeField, Tooltip("Obstacles which can't precede the special Quest obstacle. E.g. obstacle with permanent damage.")]
    private BaseUsualObstacle[] _suppressingObstacles;

    #endregion


    #region Variable Members

    /// <summary>
    /// Config indices of _suppressingObstacles; obstacles missing from _configs are left out.
    /// </summary>
    private HashSet <int> _suppressingIDs = new HashSet<int>();

    private BaseVehicleController _vehicle;

    private RaceFailController _failController;

    private BaseObstacle _prevObstacle;

    private bool _isQueueValid = true;

    private bool _isQuestMissed = default;

    private bool _isQuestQueued;

    private bool _isQuestSpawned;

    private int _passedObstaclesCount;

    private int _questID = -1;

    /// <summary>
    /// int.MaxValue until the quest is queued, so Spawn never matches the count before then.
    /// </summary>
    private int _requiredPassedObstacleCount = int.MaxValue;

    private int _totalSpawnedCount;

    #endregion


    #region Public Accessors

    public BaseObstacle prevSpawnedObstacle { get { return _prevObstacle; } }

    #endregion


    #region Monobehaviour

    void OnDestroy()
    {
        Unsubscribe();
    }

    #endregion


    #region Public Methods



    public override void Init()
    {
        base.Init();

        CaptureComponents();

        InitSuppressingIDs();

        FindQuestID();

        Subscribe();
    }

    #endregion


    #region ObstacleGenerator Overrides

    protected override void PushNext()
    {
        base.PushNext();

        CheckQueueForQuest();
    }

    /// <summary>
    /// The predicate is extended only when at least one suppressing obstacle exists.
    /// </summary>
    protected override RandomUtility.ProbabilityPredicate <ObstacleConfig> GetExtraProbabilityPredicate
        (RandomUtility.ProbabilityPredicate <ObstacleConfig> prevPredicate)
    {
        if (_suppressingIDs.Count > 0)
        {
            return RandomUtility.Mul(prevPredicate, ProbabilityFactorWithPrevObstacle);
        }

        return prevPredicate;
    }

    /// <summary>
    /// Every Drop result, quest or not, counts toward _totalSpawnedCount and moves _lastObstacle
    /// into _prevObstacle. While not driving, or before the count matches, the quest turn returns
    /// Keep.
    /// </summary>
    protected override SpawnState Spawn(int id, float moment)
    {
        SpawnState state = SpawnState.Keep;

        if (id == _questID)
        {
            if (_vehicle.state == VehicleState.Driving && _passedObstaclesCount == _requiredPassedObstacleCount)
            {
                state = TrySpawnQuest(moment);

                if (state == SpawnState.Drop)
                {
                    // Drop here means the quest was already spawned or the base spawn returned
                    // Drop. It is marked missed, which stops pass counting, and onQuestSpawned
                    // still fires.
                    _isQuestMissed = true;

                    DelegateUtility.InvokeSafe(onQuestSpawned);
                }
            }
        }
        else
        {
            state = base.Spawn(id, moment);
        }

        if (state == SpawnState.Drop)
        {
            _totalSpawnedCount++;

            _prevObstacle = _lastObstacle;
        }

        return state;
    }

    #endregion


    #region Private Methods

    /// <summary>
    /// Calls the base spawner only until it first returns Ok; after that, every call returns Drop.
    /// </summary>
    private SpawnState TrySpawnQuest(float moment)
    {
        if (!_isQuestSpawned)
        {
            SpawnState state = base.Spawn(_questID, moment);

            if (state == SpawnState.Ok)
            {
                _isQuestSpawned = true;
            }

            return state;
        }

        return SpawnState.Drop;
    }


    private void CheckQueueForQuest()
    {
        // Runs after every push, but acts only the first time the quest is found at the required
        // index.
        if (_isQueueValid && !_isQuestQueued && _queue.count > _requiredQuestIndex && _queue[_requiredQuestIndex] == _questID)
        {
            _isQuestQueued = true;

            DelegateUtility.InvokeSafe(onQuestQueued);

            int previouslySpawnedObstacles = (int)Statistics.StatisticsManager.I.raceStorage.passedObstaclesTotal;

            // Example: 12 obstacles spawned, 10 passed in the race statistics and index 1 give 12
            // - 10 + 1 = 3 passes needed.
            _requiredPassedObstacleCount = _totalSpawnedCount - previouslySpawnedObstacles + _requiredQuestIndex;
        }
    }


    /// <summary>
    /// Returns 0 for the quest while the newest queued entry is a suppressing obstacle, and 1
    /// otherwise, so multiplying it into the predicate bans only that pairing.
    /// </summary>
    private float ProbabilityFactorWithPrevObstacle(ObstacleConfig config)
    {
        if (config.id == _questID && !_queue.isEmpty && _suppressingIDs.Contains(_queue.back))
        {
            return 0f;
        }

        return 1f;
    }


    private void InitSuppressingIDs()
    {
        foreach (BaseUsualObstacle obstacle in _suppressingObstacles)
        {
            int id = FindObstacle(obstacle);
            if (id >= 0)
            {
                _suppressingIDs.Add(id);
            }
        }
    }


    /// <summary>
    /// Linear search returning the config index, or -1 when the obstacle is not found.
    /// </summary>
    private int FindObstacle(BaseObstacle obstacle)
    {
        for (int i = 0, count = _configs.Length; i < count; ++i)
        {
            if (_configs[i].obstacle == obstacle)
                return i;
        }

        return -1;
    }


    private void FindQuestID()
    {
        _questID = this.FindID <Q>();
    }


    /// <summary>
    /// The race manager must be available before Init.
    /// </summary>
    private void CaptureComponents()
    {
        BaseRaceManager manager = UnitySemiSingleton <BaseRaceManager>.I ;
        _vehicle = manager.vehicle;
        _failController = manager.failController;
    }

    #endregion


    #region Observing Race

    /// <summary>
    /// Passes are counted only between the quest being queued and it being spawned or missed, and
    /// only while the vehicle is driving.
    /// </summary>
    private void OnObstaclePass(IObstacle obstacle)
    {
        if (_isQuestQueued && !_isQuestMissed && !_isQuestSpawned && _vehicle.state == VehicleState.Driving)
        {
            _passedObstaclesCount++;
        }
    }


    /// <summary>
    /// When a Loser fail is being prepared at one pass short of the target or later, the quest is
    /// tried at _nextMoment; a Drop result disables this component.
    /// </summary>
    private void OnFailPrepare(FailType type)
    {
        if (type == FailType.Loser && _passedObstaclesCount >= _requiredPassedObstacleCount - 1)
        {
            if (TrySpawnQuest(_nextMoment) == SpawnState.Drop)
            {
                enabled = false;
            }
        }
    }

    #endregion


    #region Subscribe/Unsubscribe

    private void Subscribe()
    {
        BaseObstaclePassInformer.onPass += OnObstaclePass;
        _failController.onPrepare       += OnFailPrepare;
    }


    /// <summary>
    /// The static pass event is always left. The fail controller is touched only while the race
    /// manager singleton still exists and the controller was captured.
    /// </summary>
    private void Unsubscribe()
    {
        BaseObstaclePassInformer.onPass -= OnObstaclePass;

        if (!UnityAutoSingleton <BaseRaceManager, UnityAutoSingleton.MortalAspect>.isDestroyed && _failController != null)
        {
            _failController.onPrepare -= OnFailPrepare;
        }
    }

    #endregion
}
