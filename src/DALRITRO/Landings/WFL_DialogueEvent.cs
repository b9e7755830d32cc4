/*
 * A creatable dialogue event asset keyed by WFL_EventName. Its id is the integer value of its
 * event name.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/WFL_DialogueEvent")]
    public class WFL_DialogueEvent : DialogueEvent<WFL_EventName>
    {
        public override int id => (int)_eventName;
    }
}
