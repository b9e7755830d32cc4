/*
 * An asset holding an array of dialogues, created from the assets menu.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/DialogueContainer")]
public class DialogueContainer : CustomArrayContainer<BaseDialogue, BaseDialogueArray>
{
}
