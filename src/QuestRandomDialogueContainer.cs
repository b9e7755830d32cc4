/*
 * Maps each quest to a set of dialogues. The base container reads the serialized Container pairs
 * through items, and each pair yields the quest and its dialogue list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Random dialogue lines per quest, for the chatter said while that quest is the one being done.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/QuestRandomDialogueContainer")]
public class QuestRandomDialogueContainer : AutoKeyValueContainer<QuestName, BaseDialogue[], QuestRandomDialogueContainer.Container>
{
	[SerializeField]
	private ContainerList _questDialogues = new ContainerList();

	/// <summary>
	/// Overriding items is how the base container finds its entries.
	/// </summary>
	protected override IList<Container> items
	{
		get { return this._questDialogues.list; }
	}

	[Serializable]
	public class ContainerList : CustomPropertyArray<Container>
	{
	}

	[Serializable]
	public class Container : IKeyValuePair<QuestName, BaseDialogue[]>
	{
		[SerializeField]
		private QuestNameStableEnum _questName;

		/// <summary>
		/// The dialogues sit in a BaseDialogueArray, whose list is handed out as the value.
		/// </summary>
		[SerializeField]
		private BaseDialogueArray _dialogues;

		/// <summary>
		/// Key and value are explicit interface members, visible only through IKeyValuePair.
		/// </summary>
		QuestName IKeyValuePair<QuestName, BaseDialogue[]>.key
		{
			get { return this._questName.value; }
		}

		BaseDialogue[] IKeyValuePair<QuestName, BaseDialogue[]>.value
		{
			get { return this._dialogues.list; }
		}
	}
}
