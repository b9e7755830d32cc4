using EyeBossInternal;
using UnityEngine;

/// <summary>
/// The eye boss's attacks (beam, rolling stones, spawning boxes): kept apart from EyeBoss.cs,
/// which the other half of the game builds without them.
/// </summary>
public partial class EyeBoss
{
	[SerializeField]
	private EyeBeamController			_beamController;

	[SerializeField]
	private EyeStonesController			_stonesController;

	[SerializeField]
	private EyeSpawningBoxController	_spawningBoxController;

	private static readonly int kRunTriggerHash = Animator.StringToHash("Run");

	/// <summary>
	/// Readies the beam, the stones and the spawning boxes; the stage's obstacle generator must be
	/// the eye boss's own, which places the stones and boxes.
	/// </summary>
	public void Init(BaseVehicleController vehicle)
	{
		var obstacleGenerator = (RMB_ObstacleGenerator)BaseRaceManager.I.worldBuilder.obstacleGenerator;

		_beamController.Init();
		_stonesController.Init(obstacleGenerator);
		_spawningBoxController.Init(this, obstacleGenerator);
	}

	/// <summary>
	/// Opens the eye; its animator then runs the attacks.
	/// </summary>
	public void Run()
	{
		_animator.SetTrigger(kRunTriggerHash);
	}
}
