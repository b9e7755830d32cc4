using DALRITRO.Utilities;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Spawns each auto-controlled config only while its own random full period is active,
/// alternating with empty periods; the other configs spawn throughout.
/// </summary>
public class IntermittentEnvironmentGenerator : BaseEnvironmentGenerator<IntermittentEnvironmentItemConfig, IntermittentEnvironmentItemConfigList>
{
	//
	// data
	//

	private List<IntermittentPeriods>	_intermittentPeriods;
	private bool[]						_intermittentState;

	private struct		IntermittentPeriods
	{
		public int		id;
		public float	nextFullMoment;
		public float	nextEmptyMoment;
		public float	nextMoment;
	}



	public override void	Init()
	{
		base.Init();
		InitIntermittents();
	}

	protected override void	Tack(float moment)
	{
		// Base ticking runs first, so states flip only after this tick's spawns.
		base.Tack(moment);
		UpdateStates(moment);
	}

	protected override SpawnState	Spawn(int id, float moment)
	{
		if (_intermittentState[id])
		{
			return base.Spawn(id, moment);
		}

		// A dropped spawn still advances the next spawn moment, so the off spans leave gaps rather
		// than a backlog.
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



	private void	UpdateStates(float moment)
	{
		for (int i = 0, iLength = _intermittentPeriods.Count; i < iLength; i++)
		{
			var			periods = _intermittentPeriods[i];
			if (moment >= periods.nextMoment)
			{
				int						id = periods.id;
				var						config = _configs[id];
				var						intPeriods = config.intermittentParams;
				var						state = _intermittentState[id];
				// Auto-controlled states start false with a next moment of 0, so the first pass
				// switches each of them on. Each span is added to the scheduled time, not the current
				// moment, so late ticks do not drift the schedule.
				state = !state;

				if (state)
				{
					periods.nextMoment += intPeriods.randomFullPeriod;
				}
				else
				{
					periods.nextMoment += intPeriods.randomEmptyPeriod;
				}

				// The list holds structs, so the modified copy must be written back.
				_intermittentPeriods[i] = periods;
				_intermittentState[id] = state;
			}
		}
	}

	private void	InitIntermittents()
	{
		int			cnt = _configs.Length;
		_intermittentPeriods = new List<IntermittentPeriods>(cnt);
		_intermittentState = new bool[cnt];

		for (int i = 0; i < cnt; i++)
		{
			var							periods = new IntermittentPeriods
			{
				id = i,
			};
			// Only auto-controlled configs alternate; the others stay on, their periods not taken
			// into account.
			bool						isAutoControlled = _configs[i].intermittentParams.isAutoControlled;
			if (isAutoControlled)
			{
				_intermittentPeriods.Add(periods);
			}
			_intermittentState[i] = !isAutoControlled;
		}
	}

}
