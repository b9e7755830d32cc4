using EyeBossInternal;
using Race.Common;
using UnityEngine;

/// <summary>
/// Obstacle generator of the eye boss stage. Besides the usual picks it places, on request, the
/// box that the eye spawns at a given point (with or without its pass trigger) and the rolling
/// stones that a hit on the eye sends in.
/// </summary>
public class RMB_ObstacleGenerator : ObstacleGenerator
{
	private int _boxID = -1;
	private int _stonesID = -1;

	public override void Init()
	{
		base.Init();
		// Looked up once: the configs must hold one spawning box and one rolling stones entry.
		_boxID = FindID<ISpawningObstacle>();
		_stonesID = FindID<RMB_RollingStones>();
	}

	public void SpawnBox(Vector2 position, bool withPassTrigger)
	{
		if (SpawnState.Ok == Spawn(_boxID, position))
		{
			var box = (ISpawningObstacle)_lastObstacle;
			box.SetPassTriggerState(withPassTrigger);
		}
	}

	public void SpawnStones(float posX)
	{
		Spawn(_stonesID, posX);
	}
}
