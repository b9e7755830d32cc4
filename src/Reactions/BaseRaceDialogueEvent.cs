/*
 * Dialogue event asset type, creatable from the asset menu, that adds nothing to
 * UnnamedDialogueEvent.
 */
using UnityEngine;


namespace Reactions
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/BaseRaceDialogueEvent")]
    public class BaseRaceDialogueEvent : UnnamedDialogueEvent
    {
    }
}
