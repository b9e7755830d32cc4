/*
 * Irregular generator that sets up the shared MesaPool after base Init. Only the first generator
 * to reach it fills the pool, using at least one slot, a shuffled copy of its container's mesas
 * and its own transform as root. Later generators reuse that pool.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class MesaGenerator : IrregularEnvironmentGenerator
{
	[SerializeField]
	private MesaContainer			_container;
	[SerializeField]
	private int						_maxCount;

	private MesaPool				_pool;



	public override void	Init()
	{
		base.Init();
		InitMesaPool();
	}



	private void			InitMesaPool()
	{
		_pool = MesaPool.I;
		if (!_pool.isInited)
		{
			int					count = Mathf.Max(1, _maxCount);
			var					mesas = _container.mesas;
			mesas.Shuffle();

			_pool.Init(count, mesas, transform);
		}
	}
}
