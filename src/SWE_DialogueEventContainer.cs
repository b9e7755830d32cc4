/*
 * Asset type holding SWE_DialogueEvent entries, so SWE_Manager can bind handlers by cue name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/SWE_DialogueEventContainer")]
public class SWE_DialogueEventContainer : DialogueEventContainer<SWE_DialogueEventName, SWE_DialogueEvent>
{

}
