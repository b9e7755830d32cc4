/*
 * Builds the ferret in three steps. It first sets up the speech bubble, pointing its positioner at
 * _speechBubbleOwner and moving that transform under _nonKickableRoot. It then instantiates the
 * pet under _parent at its local origin and passes it this owner, the manager and the bubble, and
 * finally registers the pet with InitSubscribers. Init runs once, and show and hide commands reach
 * the pet only after the IsUnityNull check on _pet.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    /// <summary>
    /// <see cref="LND_TameFerretOwner"/>
    /// </summary>
    public class LND_TameFerretOwner : LND_TamePetOwnerBase
    {
        public sealed override PetName petName => PetName.Ferret;

        [SerializeField] private LND_TameFerret _prefab;
        [SerializeField] private Transform _parent;

        [SerializeField] private BaseFlectiveSpeechBubble _speechBubble;
        [SerializeField] private Transform _speechBubbleOwner;
        [SerializeField] private Transform _nonKickableRoot;

        private bool _isInited;

        private LND_TameFerret _pet;

        public override void Init(LND_TamePetManager manager)
        {
            if (_isInited) return;

            _isInited = true;

            // The bubble is initialized before the pet receives it in InitPet.
            InitSpeechBubble();

            InitPet(manager);

            InitSubscribers(_pet);
        }

        private void InitSpeechBubble()
        {
            _speechBubble.Init();
            _speechBubble.SetPositionerOwner(_speechBubbleOwner);
            // worldPositionStays is true, so the anchor keeps its world position while changing
            // parent.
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
