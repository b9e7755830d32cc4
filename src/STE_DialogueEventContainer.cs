/*
 * Asset menu entry binding the generic event container to these event names and events.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/STE_DialogueEventContainer")]
public class STE_DialogueEventContainer : DialogueEventContainer<STE_DialogueEventName, STE_DialogueEvent>
{
}
