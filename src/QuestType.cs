using UnityEngine;

public enum QuestType
{
    General,
    Side,
    Boss,

    // The spelling the inventory note uses for a general quest.
    Default = General
}
