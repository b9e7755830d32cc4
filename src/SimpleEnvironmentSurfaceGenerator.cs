using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Spawns surface slices in runs. A config chosen by probability is reused count times, or until
/// its pool runs empty.
/// </summary>
public class SimpleEnvironmentSurfaceGenerator	: BaseChunkedSurfaceGenerator
		<BaseEnvironmentSurfaceSlice,
		BaseEnvironmentSurfaceSliceConfig,
		BaseEnvironmentSurfaceSliceConfigList,
		int,
		SimpleEnvironmentSurfaceGenerator.Chunk,
		SimpleEnvironmentSurfaceGenerator>,
		IEnvironmentGenerator,
		ITickable
{
	public class Chunk : BaseChunk<SimpleEnvironmentSurfaceGenerator, Chunk>
	{

	}

	//
	// data
	//

	private int			_configIndex			= 0;
	private int			_configCount			= 0;



	protected override float	momentOffset
	{
		get
		{
			return 0f;
		}
	}



	protected override void			InitInternal()
	{
		base.InitInternal();
		InitConfigs();
	}



	protected override int			Next()
	{
		if (_configs.Length == 1)
		{
			return 0;
		}


		var							pool = _pools[_configIndex];
		// A fresh pick happens when the run is used up or the pool cannot supply more. For
		// example, a count of 3 yields the same index three times.
		if (_configCount <= 0 || pool.isEmpty)
		{
			var						pickedIndex = RandomUtility.GetIndexByProbabilities(_configs);
			// A negative index from the pick keeps the previous index and count, and the decrement
			// then pushes the count further below zero, which forces another pick on the next step.
			if (pickedIndex >= 0)
			{
				_configIndex = pickedIndex;
				_configCount = _configs[_configIndex].count;
			}
		}
		_configCount--;

		return _configIndex;
	}

	protected override BaseEnvironmentSurfaceSlice	Spawn(int id, float moment)
	{
		return _pools[id].Pop();
	}



	/// <summary>
	/// Links each config to the pool at the same index, so configs and pools must stay in the same
	/// order.
	/// </summary>
	private void	InitConfigs()
	{
		for (int i = 0, iLength = _configs.Length; i < iLength; i++)
		{
			_configs[i].pool = _pools[i];
		}
	}
}
