/*
 * Asset type for an unnamed dialogue event that adds nothing to its base.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/CommonUnnamedDialogueEvent")]
public class CommonUnnamedDialogueEvent : UnnamedDialogueEvent
{
}
