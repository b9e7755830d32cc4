/*
 * Maps each usual obstacle type to its dialogues. Populate rebuilds the dictionary from the
 * serialized list, keyed by each entry's stable-enum value, and compares keys with the shared
 * obstacle-type comparer. The list itself is also exposed through a property.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/UsualObstacleDialogueContainer")]
public class UsualObstacleDialogueContainer : BaseKeyValueContainer<UsualObstacleType, BaseDialogue[]>
{
    [System.Serializable]
    public class UsualObstacleDialogueList : CustomPropertyArray<UsualObstacleDialogue>
    {
    }
    [System.Serializable]
    public class UsualObstacleDialogue
    {
        public UsualObstacleTypeStableEnum obstacle;
        public BaseDialogueArray dialogues;
    }

    public UsualObstacleDialogueContainer.UsualObstacleDialogueList dialogues
    {
        get { return _dialogues; }
    }

    [SerializeField] private UsualObstacleDialogueContainer.UsualObstacleDialogueList _dialogues = new UsualObstacleDialogueContainer.UsualObstacleDialogueList();

    protected override void Populate()
    {
        int count = _dialogues.list.Length;

        // A fresh dictionary sized to the entry count. For a duplicate obstacle type, the last
        // entry's dialogues win.
        _container = new System.Collections.Generic.Dictionary<UsualObstacleType, BaseDialogue[]>(count, Comparers.ObstacleTypeComparer);
        for (int i = 0; i < count; i++)
        {
            var current = _dialogues.list[i];
            UsualObstacleType key = current.obstacle.value;
            _container[key] = current.dialogues.list;
        }
    }
}
