/*
 * A dialogue event asset for this landing whose id is the integer value of its DDL_EventName.
 */
using UnityEngine;
using BitStrap;


namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/DDL_DialogueEvent")]
    public class DDL_DialogueEvent : DialogueEvent<DDL_EventName>
    {
        public override int id => (int)_eventName;
    }
}
