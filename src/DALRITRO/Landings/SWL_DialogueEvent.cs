/*
 * A dialogue event asset for this landing whose id is the integer value of its SWL_EventName.
 */
using UnityEngine;
using BitStrap;


namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/SWL_DialogueEvent")]
    public class SWL_DialogueEvent : DialogueEvent<SWL_EventName>
    {
        public override int id => (int)_eventName;
    }
}
