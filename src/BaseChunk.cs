using System.Collections.Generic;
using DALRITRO.Utilities;

/// <summary>
/// A stretch of surface laid by one chunked generator: where it begins and ends and which pieces
/// lie on it, so the generator can take back everything from a moment on and lay it again.
/// </summary>
public abstract class BaseChunk<G, C>
	where G : class
	where C : BaseChunk<G, C>
{
	private readonly List<IPoolable> _items = new List<IPoolable>();

	private G		_owner;
	private float	_begin;
	private float	_end;

	public G owner { get { return _owner; } }

	/// <summary>
	/// Moment at which the first piece was laid.
	/// </summary>
	public float begin { get { return _begin; } }

	/// <summary>
	/// Moment at which the piece after the last one goes.
	/// </summary>
	public float end { get { return _end; } }

	public int count { get { return _items.Count; } }

	public IPoolable this[int index] { get { return _items[index]; } }

	public void Init(G owner, float begin)
	{
		_owner = owner;
		_begin = begin;
		_end = begin;
		_items.Clear();
	}

	public void Add(IPoolable item, float end)
	{
		_items.Add(item);
		_end = end;
	}

	public bool Remove(IPoolable item)
	{
		return _items.Remove(item);
	}

	public void Clear()
	{
		_items.Clear();
	}
}
