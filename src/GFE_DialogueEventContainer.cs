/*
 * Creatable container asset typed to GFE event names and GFE_DialogueEvent, adding no members.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/GFE_DialogueEventContainer")]
public class GFE_DialogueEventContainer : DialogueEventContainer<GFE_DialogueEventName, GFE_DialogueEvent>
{
}
