/*
 * Adds a gate trigger and a set of hideable environment generators to the usual race manager. The
 * gate is initialised with the vehicle after the base start, and HideEnvironment disables every
 * listed generator.
 */
using UnityEngine;

using DALRITRO.Utilities;

using Race;



public class RMR_Manager : BaseUsualRaceManager
{
	#region Properties

	//
	// Members
	//

	[Header("RMR Spec.")]

	[SerializeField]
	RMEGate_Trigger _eventGateTrigger;
	public RMEGate_Trigger eventGateTrigger { get { return _eventGateTrigger; } }

	/// <summary>
	/// Disabling only clears each generator's enabled flag. A KC_RockfallContoller, for example,
	/// keeps its timer coroutine running and just skips playback.
	/// </summary>
	[SerializeField]
	protected TickableGenerator[] _hiddableEnvironmentGenerators;

	#endregion




	#region Main

	#region Base API

	public void HideEnvironment ()
	{
		for (int i = 0, count = _hiddableEnvironmentGenerators.Length; i < count; i++)
		{
			_hiddableEnvironmentGenerators[i].enabled = false;
		}
	}

	#endregion

	#region Start

	protected override void StartInternal ()
	{
		base.StartInternal();
		_eventGateTrigger.Init(vehicle);
	}

	#endregion

	#endregion
}
