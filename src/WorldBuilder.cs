/*
 * Drives generation from the camera: each frame it advances a moment, the camera x plus an offset
 * that never decreases, and ticks the main, environment, decoration and other generators with it
 * in that order. Init must run before the first Update: it caches the camera, initializes every
 * generator group and builds the environment, foreground and surface-dependent lists from the
 * serialized arrays. Callers can rebuild the surface-dependent generators from a moment and
 * disable the foreground ones.
 */
using UnityEngine;
using System.Collections.Generic;

using DALRITRO.Utilities;

using Race;

public class WorldBuilder : MonoBehaviour 
{
	/// <summary>
	/// Added to the camera x; with the camera at 10 and offset 2 the moment is 12.
	/// </summary>
	[SerializeField]
	protected float                         _momentOffset = 2.0f;

	[SerializeField]
	protected ObstacleGenerator             _obstacleGenerator;

	[SerializeField]
	protected TickableGenerator             _surfaceGenerator;

	[SerializeField]
	protected BasePathGenerator             _surfacePathGenerator;

	[SerializeField]
	protected BaseMushroomGenerator         _mushroomGenerator;

	[SerializeField]
	protected BasePowerupGenerator          _powerupGenerator;

	[SerializeField]
	protected TickableGenerator[]           _persistentEnvironmentGenerators;

	[SerializeField]
	protected DecorationGenerator[]         _persistentDecorationGenerators;

	[SerializeField]
	protected TickableGenerator[]           _otherPersistentGenerators;


	private WunderCamera                    _camera;
	private Transform                       _cameraTransform;

	private float                           _moment               = 0.0f;

	/// <summary>
	/// Holds only the assigned ones of the obstacle, surface, mushroom and powerup generators, in
	/// that order.
	/// </summary>
	private List<TickableGenerator>         _mainGenerators       = new List<TickableGenerator>();

	/// <summary>
	/// Only the persistent environment generators that implement IEnvironmentGenerator; these are
	/// ticked, although every element of the array is initialized.
	/// </summary>
	private List<IEnvironmentGenerator>     _environmentGenerators;

	private List<TickableGenerator>         _foregroundEnvironmentGenerators;

	/// <summary>
	/// The real surface generator at index 0, then environment generators whose path generator
	/// equals or depends on the surface path generator.
	/// </summary>
	private List<IGroundSurfaceGenerator>   _surfaceDependentChunkedGenerators;

	private IGroundSurfaceGenerator         _realSurfaceGenerator;


	public ObstacleGenerator obstacleGenerator
	{
		get { return _obstacleGenerator; }
	}


	public IGroundSurfaceGenerator surfaceGenerator
	{
		get { return _realSurfaceGenerator; }
	}


	public BasePathGenerator surfacePathGenerator
	{
		get { return _surfacePathGenerator; }
	}


	public BaseMushroomGenerator mushroomGenerator
	{
		get { return _mushroomGenerator; }
	}


	public BasePowerupGenerator powerupGenerator
	{
		get { return _powerupGenerator; }
	}


	public DecorationGenerator[] decorationGenerators
	{
		get { return _persistentDecorationGenerators; }
	}


	public float moment
	{
		get { return _moment; }
	}


	/// <summary>
	/// The moment is updated before ticking, so every generator sees this frame's value.
	/// </summary>
	void Update()
	{
		UpdateMoment();

		Tick();
	}


	public void Init()
	{
		this._camera			 = UnitySemiSingleton<BaseRaceManager>.I.camera;

		this._cameraTransform    = this._camera.transform;

		InitGenerators();

		GetEnvironmentGenerators();

		GetForegroundEnvironmentGenerators();

		GetSurfaceDependentChunkedGenerators();
	}


	/// <summary>
	/// Rebuilds the surface generator first, then each dependent, from fromMoment.
	/// </summary>
	public void RebuildSurfaceDependents(float fromMoment)
	{
		for (int i = 0, count = this._surfaceDependentChunkedGenerators.Count; i < count; ++i)
		{
			this._surfaceDependentChunkedGenerators[i].Rebuild(fromMoment);
		}
	}


	public void RebuildSurfaceDependants(float fromMoment, float toMoment)
	{
		for (int i = 0, count = this._surfaceDependentChunkedGenerators.Count; i < count; ++i)
		{
			this._surfaceDependentChunkedGenerators[i].Rebuild(fromMoment, toMoment);
		}
	}


	/// <summary>
	/// Requires Init to have built the foreground list.
	/// </summary>
	public void DisableForegroundEnvironmentGenerators()
	{
		for (int i = 0, count = this._foregroundEnvironmentGenerators.Count; i < count; ++i)
		{
			this._foregroundEnvironmentGenerators[i].enabled = false;
		}
	}


	/// <summary>
	/// GetMainGenerators must run before InitMainGenerators, which only walks the list it fills.
	/// </summary>
	void InitGenerators()
	{
		GetRealSurfaceGenerator();

		GetMainGenerators();

		InitMainGenerators();

		InitEnvironmentGenerators();

		InitDecorationGenerators();

		InitOtherGenerators();
	}


	void GetRealSurfaceGenerator()
    {
		// as yields null when the assigned generator does not implement IGroundSurfaceGenerator,
		// and the check after it reports that with the generator's name.
		this._realSurfaceGenerator = this._surfaceGenerator as IGroundSurfaceGenerator;

		ThrowIf.Object.IsNull(this._realSurfaceGenerator, "{0} is not a IGroundSurfaceGenerator!", this._surfaceGenerator.name);
	}


	void InitMainGenerators()
	{
		var count = this._mainGenerators.Count;

		for (int i = 0; i < count; ++i)
		{
			this._mainGenerators[i].Init();
		}
	}


	void InitEnvironmentGenerators()
	{
		var count = this._persistentEnvironmentGenerators.Length;

		for (var i = 0; i < count; ++i)
		{
			this._persistentEnvironmentGenerators[i].Init();
		}
	}


	void InitDecorationGenerators()
	{
		var count = this._persistentDecorationGenerators.Length;

		for (var i = 0; i < count; ++i)
		{
			this._persistentDecorationGenerators[i].Init();
		}
	}


	void InitOtherGenerators()
	{
		var count = this._otherPersistentGenerators.Length;

		for (var i = 0; i < count; ++i)
		{
			this._otherPersistentGenerators[i].Init();
		}
	}



	void UpdateMoment()
	{
		Vector3 cameraPosition	 = this._cameraTransform.position;

		// Mathf.Max keeps the moment from going back: if the camera returns from x 10 to 8 with
		// offset 2, the moment stays at 12.
		this._moment			 = Mathf.Max(this._moment, cameraPosition.x + this._momentOffset);
	}


	void Tick()
	{
		TickMainGenerators();

		TickEnvironmentGenerators();

		TickDecorationGenerators();

		TickOtherGenerators();
	}


	void GetMainGenerators()
	{
		// Unity's null test, so unassigned or destroyed fields are left out.
		if (null != this._obstacleGenerator)
		{
			this._mainGenerators.Add(this._obstacleGenerator);
		}

		if (null != this._surfaceGenerator)
		{
			this._mainGenerators.Add(this._surfaceGenerator);
		}

		if (null != this._mushroomGenerator)
		{
			this._mainGenerators.Add(this._mushroomGenerator);
		}

		if (null != this._powerupGenerator)
		{
			this._mainGenerators.Add(this._powerupGenerator);
		}
	}


	void GetEnvironmentGenerators()
	{
		var count                     = this._persistentEnvironmentGenerators.Length;

		this._environmentGenerators   = new List<IEnvironmentGenerator>(count);

		for (var i = 0; i < count; ++i)
		{
			var generator = this._persistentEnvironmentGenerators[i] as IEnvironmentGenerator;

			if (generator != null)
			{
				this._environmentGenerators.Add(generator);
			}
		}
	}


	void GetForegroundEnvironmentGenerators()
	{
		var count                            = this._environmentGenerators.Count;

		this._foregroundEnvironmentGenerators   = new List<TickableGenerator>(count);

		for (var i = 0; i < count; ++i)
		{
			// Elements come from the TickableGenerator array, so this cast holds for each one.
			var generator = this._environmentGenerators[i] as TickableGenerator;

			// A generator counts as foreground if it or any child has a
			// ForegroundEnvironmentGeneratorMarker.
			if (!generator.GetComponentsInChildren<ForegroundEnvironmentGeneratorMarker>().IsNullOrEmpty())
			{
				this._foregroundEnvironmentGenerators.Add(generator);
			}
		}
	}


	void GetSurfaceDependentChunkedGenerators()
	{
		var count                                  = this._environmentGenerators.Count;

		// The extra slot is for the real surface generator added first.
		this._surfaceDependentChunkedGenerators    = new List<IGroundSurfaceGenerator>(count + 1);

		this._surfaceDependentChunkedGenerators.Add(this._realSurfaceGenerator);

		for (var i = 0; i < count; ++i)
		{
			IGroundSurfaceGenerator generator = this._environmentGenerators[i] as IGroundSurfaceGenerator;

			// Non-surface generators give null from the cast and are skipped.
			if (generator != null && GeneratorHelper.IsEqualOrDependent(generator.pathGenerator, this._surfacePathGenerator))
			{
				this._surfaceDependentChunkedGenerators.Add(generator);
			}
		}
	}


	void TickMainGenerators()
	{
		var count = this._mainGenerators.Count;

		for (int i = 0; i < count; ++i)
		{
			// Each generator gets the same moment for this frame.
			this._mainGenerators[i].Tick(moment);
		}
	}


	void TickEnvironmentGenerators()
	{
		var count = this._environmentGenerators.Count;

		for (var i = 0; i < count; ++i)
		{
			this._environmentGenerators[i].Tick(moment);
		}
	}


	void TickDecorationGenerators()
	{
		var count = this._persistentDecorationGenerators.Length;

		for (var i = 0; i < count; ++i)
		{
			this._persistentDecorationGenerators[i].Tick(moment);
		}
	}


	void TickOtherGenerators()
	{
		var count = this._otherPersistentGenerators.Length;

		for (var i = 0; i < count; ++i)
		{
			this._otherPersistentGenerators[i].Tick(moment);
		}
	}
}
