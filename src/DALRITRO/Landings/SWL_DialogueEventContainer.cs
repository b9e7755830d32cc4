/*
 * A creatable asset that groups SWL_DialogueEvent entries keyed by SWL_EventName for this landing.
 */
using UnityEngine;
using BitStrap;


namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/SWL_DialogueEventContainer")]
    public class SWL_DialogueEventContainer : DialogueEventContainer<SWL_EventName, SWL_DialogueEvent> {}
}
