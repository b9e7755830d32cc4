/*
 * Dialogue event asset whose numeric id is the integer value of its event name enum.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/STL_DialogueEvent")]
    public class STL_DialogueEvent : DialogueEvent<STL_EventName>
    {
        public override int id
        {
            get
            {
                return (int)_eventName;
            }
        }
    }
}
