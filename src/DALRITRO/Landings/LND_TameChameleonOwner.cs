/*
 * Creates the chameleon from _prefab under _parent, hands itself to the pet as owner, then
 * registers the pet through InitSubscribers; Init runs once. Every show or hide command is
 * forwarded to the pet only after the IsUnityNull check on _pet.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// <see cref="LND_TameChameleonOwner"/>
	/// </summary>
	public class LND_TameChameleonOwner : LND_TamePetOwnerBase
	{
		public sealed override PetName petName => PetName.Сhameleon;

		[SerializeField] private LND_TameChameleon _prefab;
		[SerializeField] private Transform _parent;

		private bool _isInited;

		private LND_TameChameleon _pet;

		public override void Init(LND_TamePetManager manager)
		{
			if (_isInited) return;

			_isInited = true;

			InitPet();

			InitSubscribers(_pet);
		}

		private void InitPet()
		{
			_pet = Instantiate(_prefab, _parent);

			// A zero local position puts the pet exactly at _parent's origin.
			_pet.transform.localPosition = Vector3.zero;

			_pet.Init(owner: this);
		}

		public override void AppearInstantly()
		{
			if (false == _pet.IsUnityNull()) _pet.AppearInstantly();
		}

		public override void DisappearInstantly()
		{
			if (false == _pet.IsUnityNull()) _pet.DisappearInstantly();
		}

		public override void Appear()
		{
			if (false == _pet.IsUnityNull()) _pet.Appear();
		}

		public override void Disappear()
		{
			if (false == _pet.IsUnityNull()) _pet.Disappear();
		}
	}
}
