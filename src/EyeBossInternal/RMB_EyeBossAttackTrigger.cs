/*
 * Obstacle that reacts when a VehicleBody collider enters it. It disables its trigger, raises the
 * static onTrigger event that EyeSpawningBoxController listens to, and recycles itself. OnSpawn
 * turns the trigger back on for reuse.
 */
using BitStrap;
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace EyeBossInternal
{
public class RMB_EyeBossAttackTrigger : BaseObstacle
{
	public static event Action onTrigger;

	[SerializeField]
	private Collider2D _trigger;

	public override bool canGenerate
	{
		get { return true; }
	}

	public override float generatorOffset
	{
		get { return UnityEngine.Random.Range(0f, _generatorOffset); }
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("VehicleBody"))
		{
			// Disabling the trigger first keeps later contacts before recycling from raising the
			// event again.
			_trigger.enabled = false;
			onTrigger.InvokeSafe();

			Recycle();
		}
	}

	public override void OnSpawn(Vector2 point)
	{
		base.OnSpawn(point);
		_trigger.enabled = true;
	}

	public override void OnPassTrigger(ObstaclePassTriggerState state) { }
}
}
