/*
 * Shows one pet as a slot in the inventory grid and reacts to presses on it. Init runs only once;
 * it stores the manager, inventory and pet, hooks the button click and draws the slot from the
 * pet's state. After that, the static state-changed event redraws the slot whenever this slot's
 * pet changes. A locked slot shows a locked or a missed marker depending on the current biome. The
 * note shows the highlighted pet's description and falls back to the selected pet when the
 * highlight leaves.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    public class LND_PetInventorySlot : MonoBehaviour
    {
        private const string kUnknownPetDescriptionKey = "Pets_Desc_Unknown";



        [SerializeField]
        private PetNameStableEnum _petName;
        [SerializeField]
        private LND_PetInventoryNote _note;
        [SerializeField]
        private UIBacklightButton _backlight;
        [SerializeField]
        private GameObject _equipMarkObject;
        [SerializeField]
        private GameObject _petObject;
        [SerializeField]
        private GameObject _lockedObject;
        [SerializeField]
        private GameObject _missedObject;
        [SerializeField]
        private Puncher _questionMarkPuncher;
        /// <summary>
        /// Guards Init, so a second call adds no second click listener or event subscription.
        /// </summary>
        private bool _isInited;
        private Pet _pet;
        private PetManager _manager;
        private LND_PetInventory _inventory;


        /// <summary>
        /// Exposes the serialized name as a PetName. The inventory and the input zone both look
        /// slots up by this value.
        /// </summary>
        public PetName        petName  {get {return _petName.value;}}
        public UIBacklightButton backlight{get {return _backlight;}}


        private void OnDestroy()
        {
            Unsubscribe();
        }

        public void Init(PetManager manager, LND_PetInventory inventory, Pet pet)
        {
            if(_isInited)
            {
                return;
            }
            _isInited                    = true;
            _manager                     = manager;
            _inventory                   = inventory;
            _pet                         = pet;
            _backlight.button.onClick.AddListener(OnPress);
            UpdateSlotState();
            Subscribe();
        }

        private void UpdateSlotState()
        {
            switch(_pet.state)
            {
                case PetState.Locked  : {SetLockState();      break;}
                case PetState.Deselected: {SetDeselectState();  break;}
                case PetState.Selected: {SetSelectState();    break;}
            }
        }

        private void SetLockState()
        {
            _backlight.DisableTip();
            _petObject.SetActive(false);
            _equipMarkObject.SetActive(false);
            // A locked pet whose unlock biome is the current one or a later one shows as locked,
            // and a pet from an earlier biome shows as missed. For example, with biomes ordered A,
            // B, C and the player in B, a pet unlocked in C reads locked and a pet from A reads
            // missed.
            var currentBiomeName = BiomeManager.I.biomeName;
            if(_pet.unlockInBiome >= currentBiomeName)
            {
                _lockedObject.SetActive(true);
                _missedObject.SetActive(false);
                return;
            }
            _lockedObject.SetActive(false);
            _missedObject.SetActive(true);
        }

        private void SetDeselectState()
        {
            _backlight.EnableTip();
            _lockedObject.SetActive(false);
            _missedObject.SetActive(false);
            _petObject.SetActive(true);
            _equipMarkObject.SetActive(false);
        }

        private void SetSelectState()
        {
            _backlight.EnableTip();
            _lockedObject.SetActive(false);
            _missedObject.SetActive(false);
            _petObject.SetActive(true);
            _equipMarkObject.SetActive(true);
        }

        private void OnPress()
        {
            // The sound is chosen from the state before the toggle. A locked pet still reaches
            // ToggleState after the deny feedback.
            switch(_pet.state)
            {
                case PetState.Locked:
                {
                    _inventory.audios.deny.Play();
                    _questionMarkPuncher.Punch();
                    break;
                }
                case PetState.Selected:
                case PetState.Deselected:
                {
                    _inventory.audios.select.Play();
                    break;
                }
            }
            // The slot does not redraw here; UpdateSlotState runs when onPetStateChanged reports
            // this pet.
            _manager.ToggleState(_pet);
        }

        private void OnBacklightShown()
        {
            // A locked pet shows the unknown-pet key instead of its own description.
            string description = _pet.state == PetState.Locked 
                ? kUnknownPetDescriptionKey 
                : _pet.description;
            _note.Show(description);
        }

        private void OnBacklightHidden()
        {
            // When the highlight leaves, the note returns to the selected pet's description, or
            // hides if no pet is selected.
            Pet selectedPet = _manager.selectedPet;
            if(selectedPet)
            {
                _note.Show(selectedPet.description);
            }
            else
            {
                _note.Hide();
            }
        }

        private void OnPetStateChanged(Pet pet)
        {
            // The event fires for every pet, so each slot redraws only for its own name.
            if(pet.petName == _petName)
            {
                UpdateSlotState();
            }
        }

        private void Subscribe()
        {
            PetManager.onPetStateChanged += OnPetStateChanged;
            _backlight.onShow            += OnBacklightShown;
            _backlight.onHide            += OnBacklightHidden;
        }

        private void Unsubscribe()
        {
            PetManager.onPetStateChanged -= OnPetStateChanged;
            if(null != _backlight)
            {
                _backlight.onShow -= OnBacklightShown;
                _backlight.onHide -= OnBacklightHidden;
            }
        }
    }
}
