using TravelBook;

using UnityEngine;

namespace TravelBookInternal
{
	using NPCName = TravelBook.NPCName;

	/// <summary>
	/// Treats the name as flags, so several NPCs can show at once.
	/// </summary>
	public class TravelBookPhotoNPC : TravelBookPhotoItem
	{
		//type =============================================================
		[System.Serializable]
		private class NPC
		{
			//serialized field =================================================
			[SerializeField] private NPCNameStableEnum _name;
			[SerializeField] private GameObject _target;

			//method ===========================================================
			public void Init(NPCName name)
			{
				// True when every flag on this entry is set in name, so several entries can
				// show at once.
				var isActive = (name & _name.value) == _name.value;

				_target.SetActive(isActive);
			}
		}

		//serialized field =================================================
		[SerializeField] private NPC[] _npcs;

		//method ===========================================================
		public override void Init(TravelBookPhotoData data)
		{
			var npc = data.npcName;

			for(int i = 0, size = _npcs.Length; i < size; ++i)
			{
				_npcs[i].Init(npc);
			}
		}
	}
}
