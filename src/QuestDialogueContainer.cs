/*
 * Maps each quest to one dialogue asset. The base container reads the pairs through items, and
 * each serialized Container gives the quest as key and the dialogue as value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One dialogue per quest, looked up by the quest's name.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/QuestDialogueContainer")]
public class QuestDialogueContainer : AutoKeyValueContainer<QuestName, BaseDialogue, QuestDialogueContainer.Container>
{
	[SerializeField]
	private ContainerList _questDialogues = new ContainerList();

	protected override IList<Container> items
	{
		get { return this._questDialogues.list; }
	}

	[Serializable]
	public class ContainerList : CustomPropertyArray<Container>
	{
	}

	[Serializable]
	public class Container : IKeyValuePair<QuestName, BaseDialogue>
	{
		/// <summary>
		/// The quest is stored as QuestNameStableEnum and read back through its value.
		/// </summary>
		[SerializeField]
		private QuestNameStableEnum _questName;

		[SerializeField]
		private BaseDialogue _dialogue;

		/// <summary>
		/// These are explicit interface members, so key and value are reachable only through
		/// IKeyValuePair.
		/// </summary>
		QuestName IKeyValuePair<QuestName, BaseDialogue>.key
		{
			get { return this._questName.value; }
		}

		BaseDialogue IKeyValuePair<QuestName, BaseDialogue>.value
		{
			get { return this._dialogue; }
		}
	}
}
