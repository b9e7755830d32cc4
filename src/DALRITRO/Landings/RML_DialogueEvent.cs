/*
 * Dialogue event asset for the RM Landing whose id is the integer value of its RML_EventName.
 */
using UnityEngine;

namespace DALRITRO.Landings {

    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/RML_DialogueEvent")]
    public class RML_DialogueEvent : DialogueEvent<RML_EventName> {

        public override int id {
            get {
                return (int)_eventName;
            }
        }

    }

}
