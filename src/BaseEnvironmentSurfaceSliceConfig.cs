/*
 * Spawn settings for one environment slice kind: how many to place and a weight that drops to zero
 * when its pool runs dry.
 */
using DALRITRO.Utilities;
using UnityEngine;

[System.Serializable]
public class BaseEnvironmentSurfaceSliceConfig : BaseSurfaceSliceConfig<BaseEnvironmentSurfaceSlice>
{
	public IntRange countRange
	{
		get
		{
			return _count;
		}
	}

    public int count
    {
        get
        {
            return _count.Random(true);
        }
    }

    public override float probability
    {
        get
        {
            // Unity's object truth test lets an unassigned pool fall through to the base weight;
            // only an assigned, empty pool yields 0.
            if (pool && pool.isEmpty)
            {
                return 0f;
            }

            return base.probability;
        }
    }

    [SerializeField]
    protected IntRange _count = new IntRange(1, 1);
    public DALRITRO.Utilities.BaseComponentPool<BaseEnvironmentSurfaceSlice> pool;
}
