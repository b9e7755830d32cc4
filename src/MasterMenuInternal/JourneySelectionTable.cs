using UnityEngine;

namespace MasterMenuInternal
{
	/// <summary>
	/// The title table listing one slot per save. Choosing a slot sends its portrait through the
	/// depot to the character confirmation table; the slots are reset each time the table comes
	/// back into view.
	/// </summary>
	public class JourneySelectionTable : MasterMenuGeneralTable
	{
		[SerializeField] JourneySelectionSlot[] _slots = new JourneySelectionSlot[0];
		[SerializeField] MasterMenuPortraitDepot _portraitDepot = null;

		public override Name name { get { return Name.JourneySelection; } }
		public override bool showBackButton { get { return false; } }

		/// <summary>
		/// Read before Init (the ambience controller sizes its players by it).
		/// </summary>
		public int slotCount { get { return _slots.Length; } }
		public MasterMenuPortraitDepot portraitDepot { get { return _portraitDepot; } }

		public override void Init(MasterMenuController owner)
		{
			base.Init(owner);
			InitSlots();
		}

		public override void PreSlideIn(Name prev, bool isBack)
		{
			base.PreSlideIn(prev, isBack);
			ResetSlots();
		}

		/// <summary>
		/// Locks the table while a chosen slot moves on; the next slide in unlocks it.
		/// </summary>
		public void Lock()
		{
			LockInteraction();
		}

		void InitSlots()
		{
			MasterMenuSlotCardController cardController = _owner.slotCardController;
			for (int i = 0; i < _slots.Length; i++)
			{
				_slots[i].Init(i, this, cardController.cardPrefabContainer, cardController.cardAvatarContainer);
			}
		}

		void ResetSlots()
		{
			for (int i = 0; i < _slots.Length; i++)
			{
				_slots[i].ResetSlot();
			}
		}
	}
}
