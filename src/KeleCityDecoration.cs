/*
 * Places a Kele city section at the spawn point: it schedules the shared base and deco generators
 * to switch off and back on at marker transforms, pops one cavern split per cavern layer, and
 * spawns the city manager's pipes and back and front blocks shifted for parallax. Cavern layers
 * and parallax layers are fetched once at instantiate; OnPush recycles the builders and splits so
 * the pooled instance can spawn again.
 */
using System.Collections.Generic;

using UnityEngine;

using DALRITRO.Utilities;

using Kele;

using WunderCameraExtra;

public class KeleCityDecoration : BaseKeleDecoration
{
	[Header("Points")]
	[SerializeField]
	private Transform                _caveOn;

	[SerializeField]
	private Transform                _caveOff;

	[SerializeField]
	private Transform                _decoOn;

	[SerializeField]
	private Transform                _decoOff;

	[Header("Data")]
	[SerializeField]
	private KeleCitySharedData       _sharedData;



	private KeleCityManager          _cityManager;

	private List<CavernSplit>        _splits;

	private Caverns.Layer[]          _layers;


	private WunderCameraParallaxLayer _pipesLayer;

	private WunderCameraParallaxLayer _backBlocksLayer;
	private WunderCameraParallaxLayer _frontBlocksLayer;


	private KeleCityPipesBuilder      _pipes;

	private KeleCityBlocksBuilder     _backBlocks;
	private KeleCityBlocksBuilder     _frontBlocks;

	/// <summary>
	/// Guards ClearCity so that pushing an instance that never spawned does not call Recycle on
	/// null builders.
	/// </summary>
	private bool                      _isSpawned;


	public override void OnInstantiate()
	{
		base.OnInstantiate();


		CavernManager cmgr = UnitySemiSingleton<CavernManager>.I;

		if (cmgr)
		{
			this._layers = cmgr.layers;
		}


		this._cityManager = UnitySemiSingleton<KeleCityManager>.I;

		if (this._cityManager)
		{
			this._pipesLayer = this._cityManager.pipesLayer;

			this._backBlocksLayer  = this._cityManager.backBlocksLayer;
			this._frontBlocksLayer = this._cityManager.frontBlocksLayer;
		}


		InitSplits();
	}


	public override void OnPush()
	{
		base.OnPush();

		ClearCity();
		ClearSplits();

		this._isSpawned = false;
	}


	public override void OnSpawn(Vector3 point)
	{
		base.OnSpawn(point);


		ScheduleGeneratorsToggling();


		GenerateSplits(point);


		// The builders are taken from the city manager on each spawn and kept, so ClearCity
		// recycles these same instances.
		this._pipes       = this._cityManager.pipes;

		this._backBlocks  = this._cityManager.backBlocks;
		this._frontBlocks = this._cityManager.frontBlocks;


		Vector3 pipesPosition  = point;
		Vector3 backBlocksPosition  = point;
		Vector3 frontBlocksPosition = point;


		// The pipes layer is the reference: each blocks layer moves by its own parallax offset
		// minus the pipes offset, e.g. at x 100 with pipes offset 0.5 and back offset 2.0 the back
		// blocks go to x 101.5 while the pipes stay at 100.
		float pipesOffset = this._pipesLayer.GetParallaxOffsetX(pipesPosition.x);

		backBlocksPosition.x  += this._backBlocksLayer.GetParallaxOffsetX(backBlocksPosition.x) - pipesOffset;
		frontBlocksPosition.x += this._frontBlocksLayer.GetParallaxOffsetX(frontBlocksPosition.x) - pipesOffset;
		
		this._pipes.Spawn(pipesPosition);

		this._backBlocks.Spawn(backBlocksPosition);
		this._frontBlocks.Spawn(frontBlocksPosition);

		this._isSpawned = true;
	}


	/// <summary>
	/// Each base generator gets a false state point at _caveOff and a true one at _caveOn; each
	/// deco generator likewise at _decoOff and _decoOn.
	/// </summary>
	void ScheduleGeneratorsToggling()
	{
		TickableGenerator[] baseGenerators = this._sharedData.baseGenerators;

		for (int i = 0, cnt = baseGenerators.Length; i < cnt; ++i)
		{
			TickableGenerator generator = baseGenerators[i];

			generator.AddStatePoint(this._caveOff, false);
			generator.AddStatePoint(this._caveOn, true);
		}

		TickableGenerator[] decoGenerators = this._sharedData.decoGenerators;

		for (int i = 0, cnt = decoGenerators.Length; i < cnt; ++i)
		{
			TickableGenerator generator = decoGenerators[i];

			generator.AddStatePoint(this._decoOff, false);
			generator.AddStatePoint(this._decoOn, true);
		}
	}


	void GenerateSplits(Vector2 point)
	{
		for (int i = 0, count = this._layers.Length; i < count; ++i)
		{
			Caverns.Layer         layer       = this._layers[i];
			Vector2               layerPoint  = point;
			WunderCameraParallaxLayer parallax    = layer.parallaxLayer;
			CavernSplit           split       = layer.splitPool.Pop();

			// Each split is shifted by its layer's offset relative to the pipes layer, the same
			// reference used for the blocks.
			layerPoint.x += this._pipesLayer.GetRelativeOffsetX(layerPoint.x, parallax);

			split.Spawn(layerPoint);
			this._splits.Add(split);
		}
	}


	void ClearCity()
	{
		if (this._isSpawned)
		{
			this._pipes.Recycle();

			this._backBlocks.Recycle();
			this._frontBlocks.Recycle();
		}
	}


	void ClearSplits()
	{
		var count = this._splits.Count;

		for (int i = 0; i < count; ++i)
		{
			this._splits[i].PushToPool();
		}

		this._splits.ClearIfNotEmpty();
	}


	/// <summary>
	/// Capacity is the sum of all split pool sizes, e.g. pools of 4 and 6 give 10.
	/// </summary>
	void InitSplits()
	{
		int capacity = 0;

		foreach (var layer in this._layers)
		{
			capacity += layer.splitPool.size;
		}

		this._splits = new List<CavernSplit>(capacity);
	}
}
