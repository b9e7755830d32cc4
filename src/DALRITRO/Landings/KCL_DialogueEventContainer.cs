/*
 * Asset holding KCL dialogue events keyed by KCL_EventName; its body adds nothing to the base.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/KCL_DialogueEventContainer")]
    public class KCL_DialogueEventContainer : DialogueEventContainer<KCL_EventName, KCL_DialogueEvent>
    {
    }
}
