/*
 * Pool config that pairs an obstacle prefab with the path generator and parent transform used when
 * it spawns, plus two sets of generation limits. Every limit property reads the assisted set while
 * the assistance manager reports assistance is required, and the normal set otherwise. probability
 * is forced to 0 while the obstacle cannot generate, which keeps inactive quest obstacles out of
 * the random pick.
 */
using DALRITRO.Utilities;
using UnityEngine;

[System.Serializable]
public class ObstacleConfig : BasePoolRecyclableGeneratableConfig<BaseObstacle>
{
    /// <summary>
    /// String names of the serialized fields below. Keep them in step with the field names if a
    /// field is renamed.
    /// </summary>
    public const string kObstaclePropName = "_obstacle";
    public const string kNormalDataPropName = "_normalData";
    public const string kAssistedDataPropName = "_assistedData";

    [System.Serializable]
	public struct Data
    {
        [NormalizedRange]
        [Tooltip ("Local probability")]
        public float probability;
        [Tooltip ("How many of the same obstacles can be generated in raw. If zero or below the count is unlimited.")]
        public int spawnInRawTimes;
        [Tooltip ("How many of other obstacles should be generated before this one.")]
        public int skipFirstTimes;
        [Tooltip ("How many of the same obstacles can be generated in one race. If zero or below the count is unlimited.")]
        public int maxCount;
        [Tooltip ("How many obstacles of other types can be generated before this type is guaranteedly spawned. If zero or below the count is unlimited.")]
        public int guaranteedCount;

        /// <summary>
        /// Always eligible with no limits, since 0 disables every count.
        /// </summary>
        public static readonly Data Default = new Data
        {
            probability = (1f),
            spawnInRawTimes = (0),
            skipFirstTimes = (0),
            maxCount = (0),
            guaranteedCount = (0),
        };
	}

    [SerializeField]
    private BaseObstacle _obstacle;
    [SerializeField]
    private BasePathGenerator _pathGenerator;
    [SerializeField]
    private Transform _parent;
    [SerializeField]
    private Data _normalData = Data.Default;
    [SerializeField]
    private Data _assistedData = Data.Default;

    public override BaseObstacle generatable { get { return _obstacle; } }

    public override float probability
    {
        get
        {
            var result = 0f;
            // Evaluated on each read, so a change in quest state takes effect without rebuilding
            // configs.
            if (_obstacle.canGenerate)
            {
                result = actualData.probability;
            }
            return (result);
        }
    }

    public BaseObstacle obstacle { get { return _obstacle; } }
    public BasePathGenerator pathGenerator { get { return _pathGenerator; } }

    public Transform parent { get { return _parent; } }

    public int spawnInRawTimes { get { return actualData.spawnInRawTimes; } }
    public int skipFirstTimes { get { return actualData.skipFirstTimes; } }
    public int maxCount { get { return actualData.maxCount; } }
    public int guaranteedCount { get { return actualData.guaranteedCount; } }

    private Data actualData
    {
        get
        {
            // Checked on every read, so toggling assistance mid-race changes the limits from the
            // next read on.
            if (UnityAutoSingleton<AssistanceManager, UnityAutoSingleton.ImmortalAspect, AssistanceManager.ResourceAspect>.I.isAssistanceRequired)
            {
                return (_assistedData);
            }
            else
            {
                return (_normalData);
            }
        }
    }
}

[System.Serializable]
public class ObstacleConfigList : BasePoolRecyclableGeneratableConfigList<BaseObstacle, ObstacleConfig>
{

}
