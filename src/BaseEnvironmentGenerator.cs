/*
 * Places environment items along a path. Next picks a config index, which is 0 when there is only
 * one config and otherwise a pick weighted by each config's probability. Spawn pops an item from
 * that index's pool, adjusts its point through the parallax layer for the same index, and hands
 * the item the master path generator. Init runs the base setup, then the master path generator if
 * one is assigned, then the parallax lookup. Configs, pools and parallax layers share one index,
 * so Spawn relies on InitParallaxLayers having run.
 */
using DALRITRO.Utilities;
using UnityEngine;
using WunderCameraExtra;
using UnityEngine.Serialization;

public abstract class BaseEnvironmentGenerator<C, L>	: BaseInstantGenerator<EnvironmentItem, C, L, int>, IEnvironmentGenerator, ITickable
		where C : BaseEnvironmentItemConfig
		where L : BasePoolRecyclableGeneratableConfigList<EnvironmentItem, C>
{
	[FormerlySerializedAs("_landscapePathGenerator")]
	[SerializeField]
	protected BasePathGenerator			_masterPathGenerator;

	//
	// data
	//
	protected WunderCameraParallaxLayer[]	_parallaxLayers;

	//
	// props
	//

	protected override float	momentOffset
	{
		get
		{
			return -1f;
		}
	}



	protected override Transform	GetSpawnParent(C config)
	{
		return config.spawnParent;
	}

	public override void	Init()
	{
		base.Init();
		InitGenerator();
		InitParallaxLayers();
	}

	protected override int	Next()
	{
		if (_configs.Length == 1)
		{
			return 0;
		}

		return RandomUtility.GetIndexByProbabilities(_configs);
	}

	protected override SpawnState			Spawn(int id, float moment)
	{
		// The point starts at the moment on x with y at zero; GetParallaxedPoints rewrites it by
		// ref, using the item's dead zone and compensation factor, before the item is placed.
		var point = new Vector2(moment, 0f);

		var pool = _pools[id];
		var parallaxLayer = _parallaxLayers[id];

		var item = pool.Pop();
		var deadZone = item.cameraDeadZone;
		var factor = item.parallaxCompensationFactor;
		GeneratorHelper.GetParallaxedPoints(
			parallaxLayer,
			_masterPathGenerator,
			ref point,
			deadZone,
			factor);

		item.OnSpawn(point, _masterPathGenerator);
		return SpawnState.Ok;
	}



	// NOTE: Get root parallax layer in __parent__
	protected void		InitParallaxLayers()
	{
		int						count = _configs.Length;
		_parallaxLayers = new WunderCameraParallaxLayer[count];

		for (int i = 0; i < count; i++)
		{
			// GetComponentInParent checks the spawn parent itself and then its ancestors, and it
			// yields null if none carries a parallax layer.
			var							parallaxLayer =
					_configs[i].spawnParent.GetComponentInParent<WunderCameraParallaxLayer>();
			_parallaxLayers[i] = parallaxLayer;
		}
	}



	private void		InitGenerator()
	{
		if (null != _masterPathGenerator)
		{
			_masterPathGenerator.Init();
		}
	}
}
