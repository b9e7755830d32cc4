/*
 * Builds the fox once. The speech bubble is initialized and anchored to _speechBubbleOwner, and
 * that anchor is moved under _nonKickableRoot. The pet is then instantiated under _parent, placed
 * at its local origin and given this owner, the manager and the bubble before InitSubscribers
 * registers it. Show and hide calls are forwarded only after the IsUnityNull check on _pet.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
	/// <summary>
	/// <see cref="LND_TameFoxOwner"/>
	/// </summary>
	public class LND_TameFoxOwner : LND_TamePetOwnerBase
	{
		public sealed override PetName petName => PetName.Fox;

		[SerializeField] private LND_TameFox _prefab;
		[SerializeField] private Transform _parent;

		[SerializeField] private BaseFlectiveSpeechBubble _speechBubble;
		[SerializeField] private Transform _speechBubbleOwner;
		[SerializeField] private Transform _nonKickableRoot;

		private bool _isInited;

		private LND_TameFox _pet;

		public override void Init(LND_TamePetManager manager)
		{
			if (_isInited) return;

			_isInited = true;

			InitSpeechBubble();

			InitPet(manager);

			InitSubscribers(_pet);
		}

		private void InitSpeechBubble()
		{
			_speechBubble.Init();
			_speechBubble.SetPositionerOwner(_speechBubbleOwner);
			// Passing true keeps the anchor's world position while it changes parent.
			_speechBubbleOwner.SetParent(_nonKickableRoot, true);
		}

		private void InitPet(LND_TamePetManager manager)
		{
			_pet = Instantiate(_prefab, _parent);

			_pet.transform.localPosition = Vector3.zero;

			_pet.Init(owner: this, manager, _speechBubble);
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
