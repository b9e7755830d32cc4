/*
 * A dialogue event asset whose id is the integer value of its IntroEventName.
 */
using UnityEngine;

namespace DALRITRO.Intro
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Dialogues/Events/IntroDialogueEvent")]
    public class IntroDialogueEvent : DialogueEvent<IntroEventName>
    {
        public override int id { get { return (int)_eventName; } }
    }
}
