/*
 * Spawns tutorial obstacles only on request. Feed turns an obstacle type into its config index and
 * queues it, and each Tack spawns at most one queued obstacle. Awake builds the type-to-index map
 * from the configs, and the base Start is replaced by an empty one.
 */
using System.Collections.Generic;
using System.Diagnostics;
using DALRITRO.Utilities;

public class TutorialObstacleGenerator : ObstacleGenerator
{
    private Dictionary<UsualObstacleType, int> _obstacleIdMap;

    private void Awake()
    {
        Init();
        GetConfigIds(_configs);
    }

    protected override void Start() { }

    public void Feed(UsualObstacleType type)
    {
        int id = GetId(type);
        if (id >= 0)
        {
            _queue.PushBack(id);
        }
    }

    protected override void Tack(float moment)
    {
        // While the component is disabled, queued obstacles wait instead of spawning.
        if (!enabled) { return; }
        if (_queue.count > 0)
        {
            int id = _queue.PopFront();
            Spawn(id, moment);
        }
    }

    private int GetId(UsualObstacleType type)
    {
        int id = -1;
        // -1 marks a type with no config, which Feed then drops.
        DictionaryUtility.TryGetValue(_obstacleIdMap, type, ref id);
        return id;
    }

    private void GetConfigIds(ObstacleConfig[] configs)
    {
        int configCount = configs.Length;
        _obstacleIdMap = new Dictionary<UsualObstacleType, int>(configCount);

        for (int configIt = 0; configIt < configCount; ++configIt)
        {
            // Configs whose obstacle isn't a BaseUsualObstacle get no entry; a repeated type keeps
            // the last index.
            BaseUsualObstacle buo = configs[configIt].obstacle as BaseUsualObstacle;
            if (null == buo) continue;

            _obstacleIdMap[buo.type] = configIt;
        }
    }

    /// <summary>
    /// Calls to this check compile only in editor builds; each line throws if the map lacks that
    /// type.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void CheckConfigs()
    {
        ThrowIf.Dictionary.ContainsNoKey(_obstacleIdMap, UsualObstacleType.Snowdrift, "TutorialObstacleGenerator has no Snowdrift obstacle");
        ThrowIf.Dictionary.ContainsNoKey(_obstacleIdMap, UsualObstacleType.Totem, "TutorialObstacleGenerator has no Totem obstacle");
        ThrowIf.Dictionary.ContainsNoKey(_obstacleIdMap, UsualObstacleType.Hill, "TutorialObstacleGenerator has no Hill obstacle");
        ThrowIf.Dictionary.ContainsNoKey(_obstacleIdMap, UsualObstacleType.IcePit, "TutorialObstacleGenerator has no Pit obstacle");
    }
}
