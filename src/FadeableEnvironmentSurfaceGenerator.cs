/*
 * Chunked surface generator that picks a slice config the same way as the environment generators:
 * index 0 for a single config, otherwise a weighted random pick. Spawn pops a slice from that
 * config's pool without any further filtering.
 */
using System;
using SC.Audio;
using DALRITRO.Utilities;
using UnityEngine;

[Obsolete("Not used. Remove later")]
public class FadeableEnvironmentSurfaceGenerator : BaseChunkedSurfaceGenerator<BaseEnvironmentSurfaceSlice, BaseEnvironmentSurfaceSliceConfig, BaseEnvironmentSurfaceSliceConfigList, int, FadeableEnvironmentSurfaceGenerator.Chunk, FadeableEnvironmentSurfaceGenerator>, IEnvironmentGenerator, ITickable
{
	public class Chunk : BaseChunk<FadeableEnvironmentSurfaceGenerator, Chunk>
	{

	}

	private float		_rate = 1f;

	public float		rate
	{
		get
		{
			return _rate;
		}

		set
		{
			// Any assigned value is clamped into 0..1, so 1.5 stores 1 and -0.2 stores 0.
			_rate = Mathf.Clamp01(value);
		}
	}

	protected override float	momentOffset
	{
		get
		{
			return 0f;
		}
	}



	protected override int		Next()
	{
		if (_configs.Length == 1)
		{
			return 0;
		}

		return RandomUtility.GetIndexByProbabilities(_configs);
	}

	protected override BaseEnvironmentSurfaceSlice	Spawn(int id, float moment)
	{
		return _pools[id].Pop();
	}
}
