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
				// True when every flag in name is set on this entry. If name has no flags, every
				// entry shows.
				var isActive = (_name.value & name) == name;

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
