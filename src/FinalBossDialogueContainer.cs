/*
 * Maps each final-boss crow attack type to its dialogues. Populate rebuilds the dictionary from
 * the serialized list, keyed by each entry's stable-enum value. Key equality and hashing go
 * through a local struct comparer.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/FinalBossDialogueContainer")]
public class FinalBossDialogueContainer : BaseKeyValueContainer<ALDAREX.CrowAttackType, BaseDialogue[]>
{
	[System.Serializable]
    public class AttackDialogueList : CustomPropertyArray<AttackDialogue>
	{
	}
	[System.Serializable]
    public class AttackDialogue
    {
        public ALDAREX.CrowAttackTypeStableEnum attack;
        public BaseDialogueArray dialogues;	
	}

    [SerializeField] private AttackDialogueList _dialogues = new AttackDialogueList();

	/// <summary>
	/// Compares attack types with == and hashes each one as its int value, so equal attacks always
	/// share a hash.
	/// </summary>
	protected struct AttackTypeEnumComparer : IEqualityComparer<ALDAREX.CrowAttackType>
    {
        public bool Equals(ALDAREX.CrowAttackType x, ALDAREX.CrowAttackType y)
        {
            return x == y;
        }

		public int GetHashCode(ALDAREX.CrowAttackType obj)
		{
			return (int)obj;
		}
	}

    /// <summary>
    /// Never assigned, so it holds the default struct. That works because the comparer has no
    /// fields.
    /// </summary>
    protected static readonly FinalBossDialogueContainer.AttackTypeEnumComparer kAttakTypeComparer;

	/// <summary>
	/// When the same attack appears twice, the later entry's dialogues replace the earlier ones.
	/// </summary>
	protected override void Populate ()
	{
		int count = _dialogues.list.Length;

		_container = new Dictionary<ALDAREX.CrowAttackType, BaseDialogue[]>(
			count,
			kAttakTypeComparer);
		for (int i = 0; i < count; i++) {
			var current = _dialogues.list[i];
			ALDAREX.CrowAttackType key = current.attack.value;
			_container [key] = current.dialogues.list;
		}
	}
}
