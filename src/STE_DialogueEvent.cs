/*
 * Dialogue event asset whose id is the integer value of its event-name enum.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/STE_DialogueEvent")]
public class STE_DialogueEvent : DialogueEvent<STE_DialogueEventName>
{
    public override int id
    {
        get { return (int)_eventName; }
    }
}
