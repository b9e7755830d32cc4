/*
 * Asset type for a container of this scene's DDE_DialogueEvent assets.
 */
using UnityEngine;

[CreateAssetMenu(menuName = ("ScriptableObjects/Dialogues/EventContainers/" + nameof(DDE_DialogueEventContainer)))]
public class DDE_DialogueEventContainer : DialogueEventContainer<DDE_DialogueEventName, DDE_DialogueEvent>
{
}
