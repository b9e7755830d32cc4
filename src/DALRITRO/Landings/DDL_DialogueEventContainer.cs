/*
 * A creatable asset that groups DDL_DialogueEvent entries keyed by DDL_EventName for this landing.
 */
using UnityEngine;
using BitStrap;


namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/DDL_DialogueEventContainer")]
    public class DDL_DialogueEventContainer : DialogueEventContainer<DDL_EventName, DDL_DialogueEvent> {}
}
