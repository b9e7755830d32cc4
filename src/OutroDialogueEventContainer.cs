using UnityEngine;

/// <summary>
/// This binds the generic container to the outro's event names and assets.
/// </summary>
[CreateAssetMenu(menuName = ("ScriptableObjects/Dialogues/EventContainers/" + nameof(OutroDialogueEventContainer)))]
public class OutroDialogueEventContainer : DialogueEventContainer<OutroEventName, OutroDialogueEvent>
{
}
