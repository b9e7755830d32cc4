/*
 * Tracks which slot card colors are still free. The indexer returns true when a color is occupied,
 * meaning it is absent from the free set. Init marks colors 0 through 4 free. SetCardOccupation
 * removes or re-adds a color, and the random getters pick from the free colors, returning the
 * prefab for that color.
 */
using System.Collections.Generic;

using DALRITRO.Utilities;

using UnityEngine;
using UnityEngine.UI;

namespace MasterMenuInternal
{
	public class MasterMenuSlotCardController : MonoBehaviour
	{
		HashSet<SlotCardColor> _freeCards = new HashSet<SlotCardColor>(Comparers.SlotCardColorComparer);
		[SerializeField] MasterMenuSlotCardContainer _cardPrefabContainer;
		[SerializeField] MasterMenuAvatarContainer _cardAvatarContainer;

		MasterMenuController _owner = null;

		public MasterMenuController owner { get { return _owner; } }
		public MasterMenuSlotCardContainer cardPrefabContainer { get { return _cardPrefabContainer; } }
		public MasterMenuAvatarContainer cardAvatarContainer { get { return _cardAvatarContainer; } }

		public bool this[SlotCardColor cardColor]
		{
			get { return !_freeCards.Contains(cardColor); }
		}

		public void Init(MasterMenuController owner)
		{
			_owner = owner;
			ResetOccupation();
		}

		/// <summary>
		/// Being a set, repeated marks of the same color have no further effect.
		/// </summary>
		public void SetCardOccupation(SlotCardColor cardColor, bool occupation)
		{
			if (occupation)
			{
				_freeCards.Remove(cardColor);
			}
			else
			{
				_freeCards.Add(cardColor);
			}
		}

		public SlotCardColor GetRandomFreeCardColor()
		{
			return _freeCards.Random();
		}

		public MasterMenuSlotCard GetRandomFreeCard()
		{
			SlotCardColor freeColor = GetRandomFreeCardColor();
			return _cardPrefabContainer[freeColor];
		}

		/// <summary>
		/// Casts the integers 0 to 4 to colors, giving five free colors.
		/// </summary>
		void ResetOccupation()
		{
			int max = 5;
			for (int i = 0; i < max; i++)
			{
				SlotCardColor slotCardColor = (SlotCardColor)i;
				_freeCards.Add(slotCardColor);
			}
		}
	}
}
