/*
 * Acts as a one-shot spawner: on spawn it pops a billboard from BillboardsPool, shifts it by that
 * billboard's spawnOffset, activates it, then recycles itself straight away.
 */
using Quests.BillboardsInternal;

using UnityEngine;

using DALRITRO.Utilities;



public class BillboardDecoration : BaseDecoration 
{
	protected static int            kLookTriggerHash = Animator.StringToHash("Look");

	protected BillboardsPool        _pool;


	public override void InitPrefab()
	{
	}


	public override void OnInstantiate()
    {
		base.OnInstantiate();

		this._pool = UnityAutoSingleton<BillboardsPool, UnityAutoSingleton.MortalAspect>.I;
	}


	public override void OnSpawn(Vector3 point)
    {
		base.OnSpawn(point);

		SpawnBillboard(point);

		Recycle();
	}


	/// <summary>
	/// Taking a Vector2 drops the spawn point's z; e.g. point (10, 2, 5) with spawnOffset 1.5
	/// spawns the billboard at x 11.5, y 2.
	/// </summary>
	protected void SpawnBillboard(Vector2 point)
    {
		var billboard   = this._pool.Pop();
		point.x        += billboard.spawnOffset;

		billboard.Spawn(point);

		ActivateBillboard(billboard);
	}


	protected virtual void ActivateBillboard(BillboardsBaseBillboard billboard)
    {
		billboard.Activate(true);
	}
}
