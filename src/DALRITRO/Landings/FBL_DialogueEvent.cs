/*
 * A dialogue event asset keyed by FBL_EventName. Its id is the integer value of that enum.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/FBL_DialogueEvent")]
    public class FBL_DialogueEvent : DialogueEvent<FBL_EventName>
    {
        public override int id => (int)_eventName;
    }
}
