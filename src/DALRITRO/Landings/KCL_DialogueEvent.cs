/*
 * Dialogue event asset whose id is the integer value of its KCL_EventName.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/KCL_DialogueEvent")]
    public class KCL_DialogueEvent : DialogueEvent<KCL_EventName>
    {
        public override int id => (int) _eventName;
    }
}
