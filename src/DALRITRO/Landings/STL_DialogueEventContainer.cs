/*
 * Event container asset for this landing's events; all of its behaviour comes from the generic
 * base.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/STL_DialogueEventContainer")]
    public class STL_DialogueEventContainer : DialogueEventContainer<STL_EventName, STL_DialogueEvent>
    {

    }
}
