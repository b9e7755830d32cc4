/*
 * Proxy slice that draws real dunes from a shared pool. Each spawn returns its previous dune, pops
 * and spawns a new one, and takes that dune's width for offset. The pool is cleared when this
 * slice is destroyed.
 */
using UnityEngine;


public class SandDuneProxySlice : BaseEnvironmentSurfaceSlice
{
	[SerializeField] protected SandDunesSharedPool _sharedPool;
	float _width;
	SandDune _dune;


	public override float offset => _width * (1 - _sharedPool.duneOverlapFactor);


	void OnDestroy()
	{
		_sharedPool.Clear();
	}

	public override void OnInstantiate()
	{
		base.OnInstantiate();
		_sharedPool.Init(transform.parent);
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);

		if (_dune)
			_dune.PushToPool();

		_dune = _sharedPool.PopSandDune();
		_dune.Spawn(point, _sharedPool.depth);
		_width = _dune.width;
	}
}
