/*
 * Dialogue event asset whose id is its RME_DialogueEventName value cast to int.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/RME_DialogueEvent")]
public class RME_DialogueEvent : DialogueEvent<RME_DialogueEventName>
{
    public override int id => (int)_eventName;
}
