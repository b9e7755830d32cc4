/*
 * Dialogue event asset whose id is the integer value of its DDE_DialogueEventName.
 */
using UnityEngine;

[CreateAssetMenu(menuName = ("ScriptableObjects/Dialogues/Events/" + nameof(DDE_DialogueEvent)))]
public class DDE_DialogueEvent : DialogueEvent<DDE_DialogueEventName>
{
    public override int id
    {
        get
        {
            return (int)_eventName;
        }
    }
}
