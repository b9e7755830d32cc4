/*
 * Maps each modificator name to its dialogues. The base container's Populate is overridden to fill
 * the dictionary from the serialized entries. Keys are compared with the shared modificator-name
 * comparer.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/ModificatorDialogueContainer")]
public class ModificatorDialogueContainer : BaseKeyValueContainer<ModificatorName, BaseDialogue[]>
{
    [System.Serializable]
    public class ModificatorDialogueList : CustomPropertyArray<ModificatorDialogue>
    {
    }
    [System.Serializable]
    public class ModificatorDialogue
    {
        public ModificatorNameStableEnum modificator;
        public BaseDialogueArray dialogues;
    }

    [SerializeField] private ModificatorDialogueContainer.ModificatorDialogueList _dialogues = new ModificatorDialogueContainer.ModificatorDialogueList();

    /// <summary>
    /// The dictionary is replaced on every call. A repeated modificator keeps only the last entry's
    /// dialogues.
    /// </summary>
    protected override void Populate()
    {
        int count = _dialogues.list.Length;

        _container = new System.Collections.Generic.Dictionary<ModificatorName, BaseDialogue[]>(count, Comparers.ModificatorNameComparer);
        for (int i = 0; i < count; i++)
        {
            var current = _dialogues.list[i];
            ModificatorName key = current.modificator.value;
            _container[key] = current.dialogues.list;
        }
    }
}
