/*
 * A hedgehog variant that also makes a hit hop whenever its boss trigger reports. One handler is
 * wired into two of the trigger's three callbacks.
 */
using UnityEngine;

//================================================
namespace Obstacles.HedgehogsInternal
{
	public class GFB_HedgehogDamager : HedgehogDamager
	{
		[Header("GFB Spec.")]
		[SerializeField]
		private GFB_ObstacleBossTrigger _bossTrigger = null;

		public override void OnInstantiate()
		{
			base.OnInstantiate();
			_bossTrigger.Init(OnBossTrigger, OnBossTrigger, null);
		}

		private void OnBossTrigger()
		{
			Hop(JumpType.Hit);
		}
	}
}
