/*
 * An asset that groups FBL_DialogueEvent entries under FBL_EventName. All of its behaviour comes
 * from the generic base.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/FBL_DialogueEventContainer")]
    public class FBL_DialogueEventContainer : DialogueEventContainer<FBL_EventName, FBL_DialogueEvent>
    { }
}
