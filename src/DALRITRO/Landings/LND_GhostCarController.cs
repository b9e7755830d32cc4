/*
 * Ghost car variant. Pull hides the sub root and sends a spirit flying from the owner's start
 * point to its end point. On arrival the spirit calls the owner's OnSpiritReachedRepairBox, which
 * ends the pull. The spirit is created in Init under the owner's spirit parent and stays hidden
 * until Pull or Break shows it.
 */
using SC.Workaround;
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_GhostCarController : LND_CarController
	{
		[Header("Ghost car")]
		[SerializeField]
		private GameObject _subRoot;

		[SerializeField]
		private LND_CarSpiritCommon _spiritPrefab;
		private LND_CarSpiritCommon _spirit;

		public override void Init(LND_CarManager owner)
		{
			base.Init(owner);
			InitSpirit();
		}

		private void InitSpirit()
		{
			// _owner is set by base.Init, so the spirit can only be created after it.
			_spirit = Instantiate(_spiritPrefab, _owner.spiritParent);
			SortingGroupUtility.Rebind(_owner.spiritParent);

			_spirit.Init();
			_spirit.Disable();
		}

		public override void Enable()
		{
			gameObject.SetActive(true);
			_subRoot.SetActive(true);

			// Enable unlocks kicking and Disable locks it; both hide the spirit.
			_kickable.Unlock();
			_spirit.Disable();
		}

		public override void Disable()
		{
			_subRoot.SetActive(false);

			_kickable.Lock();
			_spirit.Disable();
		}
				
		public override void Pull()
		{
			Disable();
			_spirit.Fly(_owner.spiritStartPoint, _owner.spiritEndPoint, _owner.OnSpiritReachedRepairBox);
		}

		public override void StopPull()
		{
			_spirit.Idle(_owner.spiritEndPoint);
		}

		public override void Break()
		{
			_kickable.Lock();
			_spirit.Idle(_owner.spiritEndPoint);

			// The break animation plays only while the sub root is visible. After a pull the sub
			// root is hidden, so only the spirit idles.
			if(_subRoot.activeSelf)
			{
				_animator.SetTrigger(kBreakTriggerHash);
			}
		}

		public override void Repair()
		{
			// The sub root is shown before base.Repair runs.
			Enable();

			base.Repair();
		}
	}
}
