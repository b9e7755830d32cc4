/*
 * Dialogue event asset whose id is its outro event name cast to int.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/OutroDialogueEvent")]
public class OutroDialogueEvent : DialogueEvent<OutroEventName>
{
	public override int id
	{
		get { return (int)_eventName; }
	}
}
