/*
 * Dialogue event keyed by NFL_EventName; its id is the integer value of the enum.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
	[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/NFL_DialogueEvent")]
	public class NFL_DialogueEvent : DialogueEvent<NFL_EventName>
	{
		public override int id => (int) _eventName;
	}
}
