/*
 * Environment generator whose configs flagged irregular spawn only while canSpawnIrregulars is
 * true, while the other configs always spawn. A blocked spawn returns Drop, and HandleSpawnState
 * advances to the next moment for Drop just as for Ok, so a blocked item is skipped rather than
 * retried. Keep stores the data instead.
 */
using UnityEngine;

public class IrregularEnvironmentGenerator : BaseEnvironmentGenerator<IrregularEnvironmentItemConfig, IrregularEnvironmentItemConfigList>
{
	//
	// data
	//

	private bool	_canSpawnIrregulars = true;

	//
	// props
	//

	public bool	canSpawnIrregulars
	{
		get
		{
			return _canSpawnIrregulars;
		}

		set
		{
			_canSpawnIrregulars = value;
		}
	}

	protected override SpawnState	Spawn(int id, float moment)
	{
		var configs = _configs;
		if (!configs[id].isIrregular || _canSpawnIrregulars)
		{
			return base.Spawn(id, moment);
		}

		return SpawnState.Drop;
	}

	protected override void HandleSpawnState(SpawnState state, int data)
	{
		switch (state)
		{
			case SpawnState.Ok:
			case SpawnState.Drop:
				SetNextMoment();
				break;
			case SpawnState.Keep:
				_keptData = data;
				break;
		}
		_prevState = state;
	}
}
