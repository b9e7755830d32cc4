/*
 * Auto-keyed container of quest names. items converts the serialized stable-enum array into
 * QuestName values, and comparer supplies the shared quest-name comparer.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(menuName = "ScriptableObjects/Quests/QuestNameContainer")]
public class QuestNameContainer : AutoKeyContainer<QuestName>
{
    [SerializeField] private QuestNameStableEnum[] _quests;

    protected override QuestName[] items
    {
        get
        {
            // A new converted array is built on every read.
            return System.Array.ConvertAll(_quests, StableEnum<QuestName>.Convert);
        }
    }

    protected override IEqualityComparer<QuestName> comparer
    {
        get { return Comparers.QuestNameComparer; }
    }
}
