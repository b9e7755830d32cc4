/*
 * Maps each damager type to its dialogues. Populate overrides the base container to rebuild the
 * dictionary from the serialized list, keyed by each entry's stable-enum value. Key matching uses
 * the shared damager-type comparer.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/DamagerDialogueContainer")]
public class DamagerDialogueContainer : BaseKeyValueContainer<DamagerType, BaseDialogue[]>
{
    [System.Serializable]
    public class DamagerDialogueList : CustomPropertyArray<DamagerDialogue>
    {
    }
    [System.Serializable]
    public class DamagerDialogue
    {
        public DamagerTypeStableEnum damager;
        public BaseDialogueArray dialogues;
    }

    public DamagerDialogueContainer.DamagerDialogueList dialogues
    {
        get { return _dialogues; }
    }

    [SerializeField] private DamagerDialogueContainer.DamagerDialogueList _dialogues = new DamagerDialogueContainer.DamagerDialogueList();

    /// <summary>
    /// Capacity is set to the entry count. Duplicate damager entries keep the dialogues of the last
    /// one.
    /// </summary>
    protected override void Populate()
    {
        int count = _dialogues.list.Length;

        _container = new System.Collections.Generic.Dictionary<DamagerType, BaseDialogue[]>(count, Comparers.DamagerTypeComparer);
        for (int i = 0; i < count; i++)
        {
            var current = _dialogues.list[i];
            DamagerType key = current.damager.value;
            _container[key] = current.dialogues.list;
        }
    }
}
