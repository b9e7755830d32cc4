using UnityEngine;

public enum QuestType
{
    General,
    Side,
    Boss
}
