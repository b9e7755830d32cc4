/*
 * An asset type holding GFL_DialogueEvent entries keyed by GFL_EventName, with no behaviour of its
 * own.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/GFL_DialogueEventContainer")]
    public class GFL_DialogueEventContainer : DialogueEventContainer<GFL_EventName, GFL_DialogueEvent> { }
}
