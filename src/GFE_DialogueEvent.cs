/*
 * Dialogue event asset whose id is its event name cast to int.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/GFE_DialogueEvent")]
public class GFE_DialogueEvent : DialogueEvent<GFE_DialogueEventName>
{
    public override int id => (int) _eventName;
}
