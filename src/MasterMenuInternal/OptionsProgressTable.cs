/*
 * Options table that lists every save slot as an OptionsProgressSlot and holds the card slide
 * sound the slots play when a cleared card drops away.
 */
using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// Options table showing every save slot; a slot with progress can be cleared after a confirm
	/// popup.
	/// </summary>
	public class OptionsProgressTable : BaseOptionsTable
	{
		[SerializeField] OptionsProgressSlot[] _slots = new OptionsProgressSlot[0];

		[Header("Audio")]
		[SerializeField] RandomAudioClipContainer _cardSlideSoundContainer = null;
		[SerializeField] float _cardSlideSoundVolume = 0.7f;

		public override Name name { get { return Name.OptionsProgress; } }

		public RandomAudioClipContainer cardSlideSoundContainer { get { return _cardSlideSoundContainer; } }
		public float cardSlideSoundVolume { get { return _cardSlideSoundVolume; } }

		public override void Init(MasterMenuController owner)
		{
			base.Init(owner);
			// InitSlots reads _owner's card and popup controllers, so it has to follow base.Init.
			InitSlots();
		}

		void InitSlots()
		{
			MasterMenuSlotCardController cardController = _owner.slotCardController;
			for (int i = 0; i < _slots.Length; i++)
			{
				// Each slot's position in the array is passed as its index.
				_slots[i].Init(this, i, cardController.cardPrefabContainer, cardController.cardAvatarContainer, _owner.popupController);
			}
		}
	}
}
