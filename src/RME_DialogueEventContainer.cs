/*
 * Asset type pairing RME_DialogueEventName with RME_DialogueEvent; RME_Manager binds its handlers
 * through it.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/RME_DialogueEventContainer")]
public class RME_DialogueEventContainer : DialogueEventContainer<RME_DialogueEventName, RME_DialogueEvent>
{ }
