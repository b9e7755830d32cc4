/*
 * Asset type that binds the generic event container to NFL_EventName and NFL_DialogueEvent; it
 * adds no behavior.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	[CreateAssetMenu(menuName =
		"ScriptableObjects/Dialogues/EventContainers/NFL_DialogueEventContainer")]
	public class NFL_DialogueEventContainer : DialogueEventContainer<
		NFL_EventName, NFL_DialogueEvent>
	{ }
}
