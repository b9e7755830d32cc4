/*
 * Chooses dialogues from how many items remain out of a total. When the asset is enabled, two
 * dictionaries are built from the serialized lists: one keyed by a count already reached, the
 * other by a count still remaining. The indexer tries the remaining count first, then the count
 * reached, and falls back to the middle dialogues.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/CountDialogueContainer")]
public class CountDialogueContainer : ScriptableObject
{
    [System.Serializable]
    public class CountDialogueList : CustomPropertyArray<CountDialogue>
    {
    }
    [System.Serializable]
    public class CountDialogue
    {
        public int count;
        public BaseDialogueArray dialogues;
    }
    [System.Serializable]
    public struct RemainCountData
    {
        public int remain;
        public int total;
    }

    [SerializeField] private CountDialogueList _firstDialogues = new CountDialogueList();
    [SerializeField] private BaseDialogueArray _middleDialogues = new BaseDialogueArray();
    [SerializeField] private CountDialogueList _remainDialogues = new CountDialogueList();

    private Dictionary<int, BaseDialogue[]> _firstDialoguesMap;
    private Dictionary<int, BaseDialogue[]> _remainDialoguesMap;

    /// <summary>
    /// The maps are rebuilt each time the asset is enabled, and the indexer needs them to exist.
    /// </summary>
    private void OnEnable()
    {
        Populate();
    }

    /// <summary>
    /// Example: with total 10 and remain 2, a _remainDialogues entry for 2 wins. Without one, the
    /// count reached is 10 - 2 = 8 and a _firstDialogues entry for 8 is tried. If neither exists,
    /// the middle list is returned.
    /// </summary>
    public virtual BaseDialogue[] this[RemainCountData key]
    {
        get
        {
            BaseDialogue[] result;
            if (!_remainDialoguesMap.TryGetValue(key.remain, out result))
            {
                int currentCount = key.total - key.remain;
                if (!_firstDialoguesMap.TryGetValue(currentCount, out result))
                {
                    result = _middleDialogues.list;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Always returns true, because the indexer falls back to the middle dialogues instead of
    /// failing.
    /// </summary>
    public bool TryGet(CountDialogueContainer.RemainCountData key, ref BaseDialogue[] result)
    {
        result = this[key];
        return true;
    }

    private void Populate()
    {
        Populate(_firstDialogues, ref _firstDialoguesMap);
        Populate(_remainDialogues, ref _remainDialoguesMap);
    }

    /// <summary>
    /// Builds a new dictionary on each call. If two entries share a count, the later one overwrites
    /// the earlier, and an empty list yields an empty map.
    /// </summary>
    private void Populate(CountDialogueList source, ref Dictionary<int, BaseDialogue[]> dest)
    {
        CountDialogue[] sourceArray = source.list;
        int count = sourceArray.Length;

        dest = new Dictionary<int, BaseDialogue[]>(count);

        for (int i = 0; i < count; i++)
        {
            CountDialogue current = sourceArray[i];
            int key = current.count;
            dest[key] = current.dialogues.list;
        }
    }
}
