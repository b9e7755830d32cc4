/*
 * Asset container of RML_DialogueEvent assets keyed by RML_EventName, adding nothing to its
 * generic base.
 */
using UnityEngine;

namespace DALRITRO.Landings {

    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/RML_DialogueEventContainer")]
    public class RML_DialogueEventContainer : DialogueEventContainer<RML_EventName, RML_DialogueEvent> {
    }

}
