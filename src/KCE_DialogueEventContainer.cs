/*
 * Asset type that holds KCE dialogue events, keyed by KCE_DialogueEventName.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/KCE_DialogueEventContainer")]
public class KCE_DialogueEventContainer : DialogueEventContainer<KCE_DialogueEventName, KCE_DialogueEvent>
{
}
