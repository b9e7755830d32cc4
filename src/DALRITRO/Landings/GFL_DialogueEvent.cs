/*
 * A dialogue event asset keyed by a GFL_EventName, whose integer id is simply that enum value.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/GFL_DialogueEvent")]
    public class GFL_DialogueEvent : DialogueEvent<GFL_EventName>
    {
        // proxy property
        public override int id => (int)_eventName;
    }
}
