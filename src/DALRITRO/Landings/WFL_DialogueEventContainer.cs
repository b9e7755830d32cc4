/*
 * A creatable asset that holds WFL_DialogueEvent entries keyed by WFL_EventName, with all behavior
 * inherited from the generic container.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/WFL_DialogueEventContainer")]
    public class WFL_DialogueEventContainer : DialogueEventContainer<WFL_EventName, WFL_DialogueEvent>
    {
    }
}
