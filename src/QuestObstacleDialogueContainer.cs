/*
 * Maps each quest name to the dialogues shown for its obstacle. Populate fills the dictionary from
 * the serialized entries, using the quest-name comparer for keys.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/QuestObstacleDialogueContainer")]
public class QuestObstacleDialogueContainer : BaseKeyValueContainer<QuestName, BaseDialogue[]>
{
    [System.Serializable]
    public class QuestObstacleDialogueList : CustomPropertyArray<QuestObstacleDialogue>
    {
    }

    [System.Serializable]
    public class QuestObstacleDialogue
    {
        public QuestNameStableEnum quest;
        public BaseDialogueArray dialogues;
    }

    [SerializeField] private QuestObstacleDialogueContainer.QuestObstacleDialogueList _dialogues = new QuestObstacleDialogueContainer.QuestObstacleDialogueList();

    /// <summary>
    /// Capacity equals the entry count. Later entries for the same quest overwrite earlier ones.
    /// </summary>
    protected override void Populate()
    {
        int count = _dialogues.list.Length;

        _container = new System.Collections.Generic.Dictionary<QuestName, BaseDialogue[]>(count, Comparers.QuestNameComparer);
        for (int i = 0; i < count; i++)
        {
            var current = _dialogues.list[i];
            QuestName key = current.quest.value;
            _container[key] = current.dialogues.list;
        }
    }
}
