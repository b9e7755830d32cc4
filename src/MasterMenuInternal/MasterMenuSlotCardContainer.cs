using System.Collections.Generic;
using UnityEngine;
using DALRITRO.Utilities;

namespace MasterMenuInternal
{
	/// <summary>
	/// The slot card prefabs, one per card colour; each card is keyed by its own colour.
	/// </summary>
	[CreateAssetMenu(menuName = "ScriptableObjects/MasterMenu/MasterMenuSlotCardContainer")]
	public class MasterMenuSlotCardContainer : BaseKeyValueContainer<SlotCardColor, MasterMenuSlotCard>
	{
		[SerializeField]
		private MasterMenuSlotCard[] _cards = new MasterMenuSlotCard[0];

		protected override IEqualityComparer<SlotCardColor> comparer
		{
			get { return Comparers.SlotCardColorComparer; }
		}

		/// <summary>
		/// Null for a colour with no card.
		/// </summary>
		public MasterMenuSlotCard this[SlotCardColor color]
		{
			get
			{
				MasterMenuSlotCard card = null;
				TryGet(color, ref card);
				return card;
			}
		}

		/// <summary>
		/// A colour listed twice keeps its last card.
		/// </summary>
		protected override void Populate()
		{
			for (int i = 0; i < _cards.Length; i++)
			{
				MasterMenuSlotCard card = _cards[i];
				_container[card.color] = card;
			}
		}
	}
}
