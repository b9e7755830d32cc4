/*
 * An asset type for intro dialogue events; all its behavior comes from the generic container.
 */
using UnityEngine;

namespace DALRITRO.Intro
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/EventContainers/IntroDialogueEventContainer")]
    public class IntroDialogueEventContainer : DialogueEventContainer<IntroEventName, IntroDialogueEvent> {}
}
