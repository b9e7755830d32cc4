/*
 * Asset mapping each biome to its dialogues. The serialized list of containers supplies the items,
 * and each container gives its biome as the key and its dialogue array as the value. Keys are
 * compared with the shared biome comparer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/BiomeDialogueContainer")]
public class BiomeDialogueContainer : AutoKeyValueContainer<BiomeName, BaseDialogue[], BiomeDialogueContainer.Container>
{
	protected override IList<BiomeDialogueContainer.Container> items
	{
		get
		{
			return this._biomeDialogues.list;
		}
	}

	protected override IEqualityComparer<BiomeName> comparer
	{
		get
		{
			return Comparers.BiomeNameComparer;
		}
	}

	[SerializeField]
	private BiomeDialogueContainer.ContainerList _biomeDialogues = new BiomeDialogueContainer.ContainerList();

	[Serializable]
	public class ContainerList : CustomPropertyArray<BiomeDialogueContainer.Container>
	{
	}

	[Serializable]
	public class DialogueList : CustomPropertyArray<BaseDialogue>
	{
	}

	[Serializable]
	public class Container : IKeyValuePair<BiomeName, BaseDialogue[]>
	{
		/// <summary>
		/// Key and value are explicit interface members, so callers reach them only through
		/// IKeyValuePair and not on Container itself.
		/// </summary>
		BiomeName IKeyValuePair<BiomeName, BaseDialogue[]>.key
		{
			get
			{
				return this._biomeName.value;
			}
		}

		BaseDialogue[] IKeyValuePair<BiomeName, BaseDialogue[]>.value
		{
			get
			{
				return this._dialogues.list;
			}
		}

		[SerializeField]
		private BiomeNameStableEnum _biomeName;

		[SerializeField]
		private BiomeDialogueContainer.DialogueList _dialogues;
	}
}
