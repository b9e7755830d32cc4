/*
 * Holds three SaveSlot objects and the active one's index; activeSlot is not serialized, so Init
 * re-links it from activeSlotID. CreateSlot and the tutorial queries decide by tutorialState.
 */
using System;

namespace SaveVersioning.v0
{
	[Serializable]
	public class SaveStorage : BaseSaveStorage
	{
		public const int kSlotsCount = 3;
		private const int kDefaultActiveSlotID = 0;

		public int activeSlotID;
		public SaveSlot[] slots;
		[NonSerialized] public SaveSlot activeSlot;

		public SaveStorage()
		{
			slots = new SaveSlot[kSlotsCount];
			for (var i = 0; i < kSlotsCount; i++)
				slots[i] = new SaveSlot(i);

			SetActiveSlot(kDefaultActiveSlotID);
		}

		public override void Init()
		{
			SetActiveSlot(activeSlotID);
		}

		public static bool HasSlotWithID(int slotID)
		{
			// Valid IDs are 0, 1 and 2.
			return slotID > -1 && slotID < kSlotsCount;
		}

		public void SetActiveSlot(int slotID)
		{
			activeSlotID = slotID;
			// slotID must pass HasSlotWithID, or indexing slots throws IndexOutOfRangeException.
			activeSlot = slots[slotID];
		}

		public void ClearSlot(int slotID)
		{
			slots[slotID].Clear();
		}

		public bool CreateSlot(int slotID, SlotCardColor cardColor)
		{
			var slot = slots[slotID];
			// Only a slot with tutorial None is reset and started at Intro; any other returns
			// false untouched.
			if (slot.tutorialState == TutorialState.None) {
				slot.Clear();
				slot.tutorialState = TutorialState.Intro;
				slot.cardColor = cardColor;
				return true;
			}

			return false;
		}

		public bool IsEverySlotEmptyOrHasIntroProgress()
		{
			for (int i = 0, n = slots.Length; i < n; ++i)
			{
				var iSlot = slots[i];
				// Any slot past Intro makes this false.
				if (iSlot.tutorialState != TutorialState.None
				    && iSlot.tutorialState != TutorialState.Intro)
					return false;
			}

			return true;
		}

		public bool IsTutorialCompleteInAnySlot()
		{
			for (int i = 0, n = slots.Length; i < n; ++i) {
				if (slots[i].tutorialState == TutorialState.Complete) {
					return true;
				}
			}

			return false;
		}
	}
}
