/*
 * Owns the robot pet. Init runs once: it instantiates the prefab under the parent, initializes the
 * pet with this owner and the route, and registers it with the owner's subscribers. The show and
 * hide calls forward to the pet.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	public class LND_TameRobotOwner : LND_TamePetOwnerBase
	{
		public sealed override PetName petName => PetName.Robot;

		[SerializeField] private LND_TameRobot _prefab;
		[SerializeField] private Transform _parent;
		[SerializeField] private LND_Route _route;
		[SerializeField] private BaseFlectiveSpeechBubble _speechBubble;

		private bool _isInited;
		private LND_TameRobot _pet;

		public override void Init(LND_TamePetManager manager)
		{
			if(_isInited) return;
			_isInited = true;

			_pet = Instantiate(_prefab, _parent);
			_pet.Init(this, _route, manager, _speechBubble);

			InitSubscribers(_pet);
		}

		public override void AppearInstantly()
		{
			// Before Init the pet is null, so these calls do nothing.
			if(null != _pet)
				_pet.AppearInstantly();
		}

		public override void DisappearInstantly()
		{
			if(null != _pet)
				_pet.DisappearInstantly();
		}

		public override void Appear()
		{
			if(null != _pet)
				_pet.Appear();
		}

		public override void Disappear()
		{
			if(null != _pet)
				_pet.Disappear();
		}
	}
}
