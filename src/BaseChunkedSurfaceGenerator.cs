using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

/// <summary>
/// Lays pooled surface pieces one after another along a path, ahead of the moment. Pieces are
/// grouped in chunks of about _chunkLength: chunks that fall _keepLength behind the moment go
/// back to the pools, and Rebuild takes back every chunk from a moment on and lays it again, e.g.
/// after the path under it changed.
/// </summary>
public abstract class BaseChunkedSurfaceGenerator<T, U, L, K, C, G> : TickableGenerator, IGroundSurfaceGenerator
	where T : BaseSurfaceSlice<T>
	where U : BaseSurfaceSliceConfig<T>
	where L : BaseSurfaceSliceConfigList<T, U>
	where C : BaseChunk<G, C>, new()
	where G : BaseChunkedSurfaceGenerator<T, U, L, K, C, G>
{
	/// <summary>
	/// Smallest step between two pieces, so a piece that reports no width cannot stall the
	/// generator in one place.
	/// </summary>
	private const float kMinOffset = 0.01f;

	[SerializeField]
	protected BasePathGenerator _pathGenerator;

	[SerializeField]
	protected L _configsList;

	[SerializeField]
	protected float _chunkLength = 2f;

	[SerializeField]
	protected float _keepLength = 20f;

	protected ComponentPool<T>[] _pools;

	protected float _moment;
	protected float _nextMoment;
	protected bool _isInited;

	private readonly List<T> _allSlices = new List<T>();
	private T[] _allSlicesArray;
	private readonly List<C> _chunks = new List<C>();
	private readonly Stack<C> _freeChunks = new Stack<C>();
	private readonly Dictionary<T, C> _sliceChunks = new Dictionary<T, C>();

	protected U[] _configs { get { return _configsList.list; } }

	public BasePathGenerator pathGenerator { get { return _pathGenerator; } }

	/// <summary>
	/// Every piece the pools ever made, pooled ones included.
	/// </summary>
	public T[] allSlices
	{
		get
		{
			if (null == _allSlicesArray || _allSlicesArray.Length != _allSlices.Count)
			{
				_allSlicesArray = _allSlices.ToArray();
			}
			return _allSlicesArray;
		}
	}

	protected abstract K Next();

	/// <summary>
	/// Returns a piece for the data Next gave; the generator places it.
	/// </summary>
	protected abstract T Spawn(K data, float moment);

	public override void Init()
	{
		if (_isInited)
		{
			return;
		}

		_isInited = true;
		base.Init();

		if (null != _pathGenerator)
		{
			_pathGenerator.Init();
		}

		InitInternal();
	}

	/// <summary>
	/// Makes one pool per config, in config order.
	/// </summary>
	protected virtual void InitInternal()
	{
		int count = _configs.Length;
		_pools = new ComponentPool<T>[count];

		for (int i = 0; i < count; i++)
		{
			var config = _configs[i];
			_pools[i] = new ComponentPool<T>(config.poolSize, config.prefab, transform, OnInstantiateSlice);
		}
	}

	public void Rebuild(float fromMoment)
	{
		Rebuild(fromMoment, _moment);
	}

	/// <summary>
	/// Takes back the chunk under fromMoment and every later one, then lays pieces again from
	/// that chunk's beginning up to toMoment.
	/// </summary>
	public void Rebuild(float fromMoment, float toMoment)
	{
		int index = FindChunkIndex(fromMoment);

		if (index >= 0)
		{
			_nextMoment = _chunks[index].begin;

			for (int i = _chunks.Count - 1; i >= index; i--)
			{
				ReleaseChunk(i);
			}
		}

		_moment = toMoment;
		Generate(toMoment);
	}

	protected override void Tack(float moment)
	{
		_moment = moment;
		UpdateStateToggling(moment);
		ReleaseChunksBefore(moment - _keepLength);

		if (isActiveAndEnabled && _state)
		{
			Generate(moment);
		}
		else if (_nextMoment < moment)
		{
			// While switched off the stretch is skipped, so nothing is laid behind on resuming.
			_nextMoment = moment;
		}
	}

	/// <summary>
	/// Lays pieces until the next one would go past toMoment. Stops early when the path is not
	/// known yet at the next point; the piece goes back and the next tick tries again.
	/// </summary>
	private void Generate(float toMoment)
	{
		while (_nextMoment <= toMoment)
		{
			K data = Next();
			T slice = Spawn(data, _nextMoment);
			var point = new Vector2(_nextMoment, 0f);

			if (!_pathGenerator.SampleDeep(ref point, true))
			{
				slice.PushToPool();
				return;
			}

			slice.OnSpawn(point);

			var moment = _nextMoment;
			_nextMoment += Mathf.Max(slice.offset, kMinOffset);
			AddToChunk(slice, moment, _nextMoment);
		}
	}

	private void AddToChunk(T slice, float moment, float end)
	{
		int last = _chunks.Count - 1;
		C chunk = last >= 0 ? _chunks[last] : null;

		if (null == chunk || moment >= chunk.begin + _chunkLength)
		{
			chunk = _freeChunks.Count > 0 ? _freeChunks.Pop() : new C();
			chunk.Init((G)this, moment);
			_chunks.Add(chunk);
		}

		// A piece taken back early and laid again belongs only to its new chunk.
		C previous;
		if (_sliceChunks.TryGetValue(slice, out previous) && previous != chunk)
		{
			previous.Remove(slice);
		}

		chunk.Add(slice, end);
		_sliceChunks[slice] = chunk;
	}

	private void ReleaseChunksBefore(float moment)
	{
		while (_chunks.Count > 0 && _chunks[0].end < moment)
		{
			ReleaseChunk(0);
		}
	}

	private void ReleaseChunk(int index)
	{
		C chunk = _chunks[index];

		for (int i = 0, n = chunk.count; i < n; i++)
		{
			var slice = (T)chunk[i];
			_sliceChunks.Remove(slice);

			if (!slice.isInPool)
			{
				slice.PushToPool();
			}
		}

		chunk.Clear();
		_chunks.RemoveAt(index);
		_freeChunks.Push(chunk);
	}

	/// <summary>
	/// First chunk that ends after the moment, or -1 when all end before it.
	/// </summary>
	private int FindChunkIndex(float moment)
	{
		for (int i = 0, n = _chunks.Count; i < n; i++)
		{
			if (_chunks[i].end > moment)
			{
				return i;
			}
		}
		return -1;
	}

	private void OnInstantiateSlice(T slice)
	{
		_allSlices.Add(slice);
	}
}
